// Stand-in for ModestTree.LinqExtensions (utility namespace shipped with Zenject): IsEmpty on sequences.
using System.Collections.Generic;
using System.Linq;

namespace ModestTree
{
	public static class LinqExtensions
	{
		public static bool IsEmpty<T>(this IEnumerable<T> enumerable)
		{
			return !enumerable.Any();
		}
	}
}
