// Host-facing driver of the engine stand-in (not in Unity): runs one player-loop frame at a time, makes prefab
// assets, ScriptableObject assets and scene objects (with their serialized references filled by placeholders),
// holds the scene table, sends the app's pause and resets everything between tests.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static partial class Engine
	{
		private static readonly Dictionary<Type, ScriptableObject> _assets = new Dictionary<Type, ScriptableObject>();
		private static bool? _pause;

		/// <summary>Where ScriptableObject assets are read from, as `TypeName.json`.</summary>
		public static string AssetsFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Assets");

		/// <summary>Set by Application.Quit after OnApplicationQuit was sent; the host ends its loop.</summary>
		public static bool QuitRequested { get; private set; }

		/// <summary>Raised each frame after FixedUpdate (physics trigger checks subscribe).</summary>
		public static event Action FixedStep;

		/// <summary>One player-loop frame.</summary>
		public static void Frame(float deltaTime = 1f / 60f)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			RunStarts();
			if (Time.deltaTime > 0f)
			{
				Broadcast("FixedUpdate");
				FixedStep?.Invoke();
				StepCoroutines(false, true);
				Time.fixedTime += Time.deltaTime;
			}
			Broadcast("Update");
			StepCoroutines(false, false);
			RunInvokes();
			Broadcast("LateUpdate");
			StepCoroutines(true, false);
			RunDestroys();
			SceneManager.RunPendingLoad();
			if (_pause.HasValue)
				SendAll("OnApplicationPause", _pause.Value, true);
			_pause = null;
			Time.time += Time.deltaTime;
			Time.unscaledTime += deltaTime;
		}

		/// <summary>Destroys every object and clears scenes, time, assets and queues (between tests); the folders
		/// (AssetsFolder, Application.persistentDataPath) and FixedStep subscribers stay.</summary>
		public static void Reset()
		{
			foreach (GameObject go in _gameObjects.ToArray())
				if (!go._destroyed && go.transform._parent == null)
					DestroyNow(go);
			foreach (ScriptableObject so in _scriptables.ToArray())
				DestroyNow(so);
			_gameObjects.Clear();
			_scriptables.Clear();
			_assets.Clear();
			_behaviours.Clear();
			_startQueue.Clear();
			_coroutines.Clear();
			_invokes.Clear();
			_destroyQueue.Clear();
			_timedDestroys.Clear();
			_pendingWake.Clear();
			_deferDepth = 0;
			_assetDepth = 0;
			QuitRequested = false;
			Time.Clear();
			Input.Clear();
			SceneManager.Clear();
			Resources.Clear();
			PlayerPrefs.Forget();
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		/// <summary>A prefab asset: not in a scene, gets no messages, references filled.</summary>
		public static T Prefab<T>() where T : Component => (T)Prefab(typeof(T));

		/// <summary>The ScriptableObject asset of this type (one per type), read from its JSON if present.</summary>
		public static T Asset<T>() where T : ScriptableObject => (T)Asset(typeof(T));

		/// <summary>A scene object in the active scene with its references filled; Awake/OnEnable run after filling.</summary>
		public static T SceneObject<T>() where T : Component
		{
			BeginDefer();
			try
			{
				var go = new GameObject(typeof(T).Name);
				T component = (T)AddComponent(go, typeof(T));
				LoadValues(component);
				FillHierarchy(go, new List<Type>(), 0);
				return component;
			}
			finally
			{
				EndDefer();
			}
		}

		/// <summary>Adds a scene to the table SceneManager.LoadScene reads; build creates the scene's objects.</summary>
		public static void AddScene(string name, int buildIndex, Action build) => SceneManager.AddScene(name, buildIndex, build);

		internal static Component Prefab(Type type)
		{
			_assetDepth++;
			try
			{
				var go = new GameObject(type.Name);
				Component component = AddComponent(go, type);
				LoadValues(component);
				FillHierarchy(go, new List<Type>(), 0);
				return component;
			}
			finally
			{
				_assetDepth--;
			}
		}

		internal static ScriptableObject Asset(Type type)
		{
			if (_assets.TryGetValue(type, out ScriptableObject existing) && existing)
				return existing;
			ScriptableObject asset;
			_assetDepth++;
			try
			{
				asset = NewScriptableObject(type);
				asset.name = type.Name;
				LoadValues(asset);
				_assets[type] = asset;
				Fill(asset, new List<Type>(), 0);
			}
			finally
			{
				_assetDepth--;
			}
			WakeScriptableObject(asset);
			return asset;
		}

		/// <summary>The values the editor set on an asset or a prefab's component of this type, where its JSON exists.</summary>
		private static void LoadValues(Object target)
		{
			string path = Path.Combine(AssetsFolder ?? string.Empty, target.GetType().Name + ".json");
			if (File.Exists(path))
				JsonUtility.FromJsonOverwrite(File.ReadAllText(path), target);
		}

		/// <summary>The app sent to the background (true) or brought back (false), as Unity reports it: the frame
		/// where it is seen ends with OnApplicationPause to the scene's behaviours; a pause gets one more frame.</summary>
		public static void Pause(bool paused)
		{
			_pause = paused;
			Frame();
			if (paused)
				Frame();
		}

		internal static void Quit()
		{
			SendAll("OnApplicationQuit", null, false);
			foreach (ScriptableObject so in _scriptables.ToArray())
				Message(so, "OnApplicationQuit", null, false);
			QuitRequested = true;
		}

		private static void SendAll(string message, object value, bool hasValue)
		{
			foreach (GameObject go in LiveGameObjects())
				foreach (Component c in go._components.ToArray())
					if (c is MonoBehaviour && !c._destroyed)
						Message(c, message, value, hasValue);
		}
	}
}
