// Stand-in for Zenject.InjectAttribute (Zenject 5 DI library): marks constructors, fields, properties,
// methods and parameters the container fills; Id picks a binding made WithId.
using System;

namespace Zenject
{
	[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Field | AttributeTargets.Property
		| AttributeTargets.Method | AttributeTargets.Parameter)]
	public class InjectAttribute : Attribute
	{
		public object Id { get; set; }
	}
}
