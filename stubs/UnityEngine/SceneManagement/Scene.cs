// Stand-in for UnityEngine.SceneManagement.Scene (Unity engine): a handle to a loaded scene (name, build index,
// root objects).
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		private readonly int _handle;

		internal Scene(int handle)
		{
			_handle = handle;
		}

		public int handle => _handle;

		public string name => SceneManager.NameOf(_handle);

		public int buildIndex => SceneManager.BuildIndexOf(_handle);

		public string path => SceneManager.IsKnown(_handle) && name.Length > 0 ? $"Assets/Scenes/{name}.unity" : string.Empty;

		public bool isLoaded => SceneManager.IsKnown(_handle);

		public GameObject[] GetRootGameObjects()
		{
			var roots = new List<GameObject>();
			foreach (GameObject go in Engine.LiveGameObjects())
				if (go.transform.parent == null && go._scene == _handle)
					roots.Add(go);
			return roots.ToArray();
		}

		public static bool operator ==(Scene a, Scene b) => a._handle == b._handle;

		public static bool operator !=(Scene a, Scene b) => a._handle != b._handle;

		public override bool Equals(object other) => other is Scene s && s._handle == _handle;

		public override int GetHashCode() => _handle;
	}
}
