// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine): the scene table the host fills
// (Engine.AddScene), the active scene, and LoadScene: at the end of the frame the loaded scenes' objects
// (not DontDestroyOnLoad ones) are destroyed and the next scene's build callback makes its objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		internal const int DontDestroyScene = -1;
		private const int FirstScene = 1;

		private sealed class PendingLoad
		{
			public string Name;
			public int BuildIndex;
			public Action Build;
			public LoadSceneMode Mode;
			public AsyncOperation Operation;
		}

		private static readonly List<(string name, int buildIndex, Action build)> _table = new List<(string, int, Action)>();
		private static readonly Dictionary<int, (string name, int buildIndex)> _loaded = new Dictionary<int, (string, int)>();
		private static PendingLoad _pending;
		private static int _nextHandle = FirstScene;
		private static int _building;

		static SceneManager()
		{
			Clear();
		}

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static event Action<Scene> sceneUnloaded;

		internal static int ActiveScene { get; private set; }

		/// <summary>The scene new GameObjects go to: the one being built, else the active one.</summary>
		internal static int ActiveHandle => _building != 0 ? _building : ActiveScene;

		public static Scene GetActiveScene() => new Scene(ActiveScene);

		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

		public static void LoadScene(string sceneName, LoadSceneMode mode) => Request(Find(e => e.name == sceneName, sceneName), mode, null);

		public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
			=> Request(Find(e => e.buildIndex == sceneBuildIndex, "#" + sceneBuildIndex), mode, null);

		public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
			=> Request(Find(e => e.name == sceneName, sceneName), mode, new AsyncOperation());

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
			=> Request(Find(e => e.buildIndex == sceneBuildIndex, "#" + sceneBuildIndex), mode, new AsyncOperation());

		internal static void AddScene(string name, int buildIndex, Action build)
		{
			_table.RemoveAll(e => e.name == name || e.buildIndex == buildIndex);
			_table.Add((name, buildIndex, build));
		}

		internal static string NameOf(int handle) => _loaded.TryGetValue(handle, out var s) ? s.name : string.Empty;

		internal static int BuildIndexOf(int handle) => _loaded.TryGetValue(handle, out var s) ? s.buildIndex : -1;

		internal static bool IsKnown(int handle) => _loaded.ContainsKey(handle);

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
			sceneLoaded = null;
			sceneUnloaded = null;
		}

		/// <summary>Runs at the end of a frame: unloads and builds the scene asked for.</summary>
		internal static void RunPendingLoad()
		{
			PendingLoad load = _pending;
			if (load == null || (load.Operation != null && !load.Operation.allowSceneActivation))
				return;
			_pending = null;
			if (load.Mode == LoadSceneMode.Single)
			{
				foreach (GameObject go in Engine.LiveGameObjects())
					if (go.transform.parent == null && go._scene != DontDestroyScene)
						Object.DestroyImmediate(go);
				foreach (int handle in new List<int>(_loaded.Keys))
					if (handle != DontDestroyScene)
					{
						_loaded.Remove(handle);
						sceneUnloaded?.Invoke(new Scene(handle));
					}
			}
			int loaded = ++_nextHandle;
			_loaded[loaded] = (load.Name, load.BuildIndex);
			if (load.Mode == LoadSceneMode.Single)
			{
				ActiveScene = loaded;
			}
			_building = loaded;
			Engine.BeginDefer();
			try
			{
				load.Build?.Invoke();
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
			sceneLoaded?.Invoke(new Scene(loaded), load.Mode);
			load.Operation?.Complete();
		}

		private static (string name, int buildIndex, Action build)? Find(Predicate<(string name, int buildIndex, Action build)> match, string asked)
		{
			int index = _table.FindIndex(match);
			if (index >= 0)
				return _table[index];
			Debug.LogError($"Scene '{asked}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
			return null;
		}

		private static AsyncOperation Request((string name, int buildIndex, Action build)? entry, LoadSceneMode mode, AsyncOperation operation)
		{
			if (entry == null)
				return null;
			_pending = new PendingLoad { Name = entry.Value.name, BuildIndex = entry.Value.buildIndex, Build = entry.Value.build, Mode = mode, Operation = operation };
			return operation;
		}
	}
}
