// Stand-in for Zenject.InjectContext (Zenject 5 DI library): what is being resolved (type, id) and for
// which object type, as handed to FromMethod and checked by WhenInjectedInto.
using System;

namespace Zenject
{
	public class InjectContext
	{
		internal InjectContext(Type memberType, object identifier, Type objectType, bool optional)
		{
			MemberType = memberType;
			Identifier = identifier;
			ObjectType = objectType;
			Optional = optional;
		}

		internal Type MemberType { get; }
		internal object Identifier { get; }
		internal Type ObjectType { get; }
		internal bool Optional { get; }
	}
}
