// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine): the scene table the host fills
// (Engine.AddScene), the active scene, and LoadScene by name: at the end of the frame the loaded scenes'
// objects (not DontDestroyOnLoad ones) are destroyed and the next scene's build callback makes its objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		internal const int DontDestroyScene = -1;
		private const int FirstScene = 1;

		private static readonly List<(string name, int buildIndex, Action build)> _table = new List<(string, int, Action)>();
		private static readonly Dictionary<int, (string name, int buildIndex)> _loaded = new Dictionary<int, (string, int)>();
		private static (string name, int buildIndex, Action build)? _pending;
		private static int _nextHandle = FirstScene;
		private static int _building;

		static SceneManager()
		{
			Clear();
		}

		internal static int ActiveScene { get; private set; }

		/// <summary>The scene new GameObjects go to: the one being built, else the active one.</summary>
		internal static int ActiveHandle => _building != 0 ? _building : ActiveScene;

		public static Scene GetActiveScene() => new Scene(ActiveScene);

		public static void LoadScene(string sceneName)
		{
			int index = _table.FindIndex(e => e.name == sceneName);
			if (index >= 0)
				_pending = _table[index];
			else
				Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
		}

		internal static void AddScene(string name, int buildIndex, Action build)
		{
			_table.RemoveAll(e => e.name == name || e.buildIndex == buildIndex);
			_table.Add((name, buildIndex, build));
		}

		internal static string NameOf(int handle) => _loaded.TryGetValue(handle, out var s) ? s.name : string.Empty;

		internal static int BuildIndexOf(int handle) => _loaded.TryGetValue(handle, out var s) ? s.buildIndex : -1;

		/// <summary>Forgets the table and loaded scenes; an empty untitled scene is active again.</summary>
		internal static void Clear()
		{
			_table.Clear();
			_loaded.Clear();
			_loaded[DontDestroyScene] = ("DontDestroyOnLoad", -1);
			_loaded[FirstScene] = (string.Empty, -1);
			ActiveScene = FirstScene;
			_nextHandle = FirstScene;
			_pending = null;
			_building = 0;
		}

		/// <summary>Runs at the end of a frame: unloads the loaded scenes and builds the scene asked for.</summary>
		internal static void RunPendingLoad()
		{
			if (_pending == null)
				return;
			var load = _pending.Value;
			_pending = null;
			foreach (GameObject go in Engine.LiveGameObjects())
				if (go.transform.parent == null && go._scene != DontDestroyScene)
					Object.DestroyImmediate(go);
			foreach (int handle in new List<int>(_loaded.Keys))
				if (handle != DontDestroyScene)
					_loaded.Remove(handle);
			int loaded = ++_nextHandle;
			_loaded[loaded] = (load.name, load.buildIndex);
			ActiveScene = loaded;
			_building = loaded;
			Engine.BeginDefer();
			try
			{
				load.build?.Invoke();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				_building = 0;
				Engine.EndDefer();
			}
		}
	}
}
