// Stand-in for Zenject.ZenjectException (Zenject 5 DI library): thrown when a binding is missing or
// ambiguous, and by legacy signals on a duplicate Listen or an Unlisten of an absent handler.
using System;

namespace Zenject
{
	public class ZenjectException : Exception
	{
		public ZenjectException(string message) : base(message)
		{
		}
	}
}
