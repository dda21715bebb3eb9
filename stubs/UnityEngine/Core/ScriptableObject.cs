// Stand-in for UnityEngine.ScriptableObject (Unity engine): a data asset; CreateInstance makes one and sends
// Awake and OnEnable as the engine does.
using System;

namespace UnityEngine
{
	public partial class ScriptableObject : Object
	{
		public ScriptableObject()
		{
			base.name = string.Empty;
		}

		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

		public static ScriptableObject CreateInstance(Type type)
		{
			var instance = Engine.NewScriptableObject(type);
			Engine.WakeScriptableObject(instance);
			return instance;
		}
	}
}
