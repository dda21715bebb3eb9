// Stand-in for UnityEngine.Serialization.FormerlySerializedAsAttribute (Unity engine): the old name of a
// serialized field; JsonUtility reads a value stored under that name too.
using System;

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : Attribute
	{
		public FormerlySerializedAsAttribute(string oldName)
		{
			this.oldName = oldName;
		}

		public string oldName { get; }
	}
}
