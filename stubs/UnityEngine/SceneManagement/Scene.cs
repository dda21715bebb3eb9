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

		public string name => SceneManager.NameOf(_handle);

		public int buildIndex => SceneManager.BuildIndexOf(_handle);

		public GameObject[] GetRootGameObjects()
		{
			var roots = new List<GameObject>();
			foreach (GameObject go in Engine.LiveGameObjects())
				if (go.transform.parent == null && go._scene == _handle)
					roots.Add(go);
			return roots.ToArray();
		}
	}
}
