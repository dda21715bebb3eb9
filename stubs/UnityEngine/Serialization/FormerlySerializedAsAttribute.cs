// Stand-in for UnityEngine.Serialization.FormerlySerializedAsAttribute (Unity engine): carries the old name of a
// serialized field (editor data migration; nothing here reads it).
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
