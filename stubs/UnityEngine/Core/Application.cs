// Stand-in for UnityEngine.Application (Unity engine): app facts (identifier, version, platform, data folder),
// reachability (settable for tests), OpenURL (logged) and Quit (OnApplicationQuit, then Engine.QuitRequested).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		private static string _persistentDataPath;

		public static event LogCallback logMessageReceived;

		public static string persistentDataPath
		{
			get
			{
				if (_persistentDataPath == null)
					_persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Survival");
				Directory.CreateDirectory(_persistentDataPath);
				return _persistentDataPath;
			}
			set
			{
				_persistentDataPath = value;
				PlayerPrefs.Forget();
			}
		}

		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static string identifier => "com.example.survival";

		public static string version => "1.0";

		/// <summary>
		/// Always Android in this stub; Unity reports the platform the player runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;

		public static bool isPlaying => true;

		/// <summary>
		/// Only logs the URL in this stub; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log($"Application.OpenURL: {url}");

		public static void Quit() => Engine.Quit();

		public static void Quit(int exitCode) => Engine.Quit();

		internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
	}
}
