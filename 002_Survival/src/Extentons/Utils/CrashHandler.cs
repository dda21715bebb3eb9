using System.IO;
using UnityEngine;

namespace Extentons.Utils
{
	/// <summary>
	/// Writes every exception the game logs to crash.log in the data folder, while its host object
	/// lives.
	/// </summary>
	public class CrashHandler
	{
		private const string FILE_NAME = "crash.log";
		private readonly MonoBehaviour _host;

		public CrashHandler(MonoBehaviour host)
		{
			_host = host;
			Application.logMessageReceived += OnLogMessage;
		}

		private void OnLogMessage(string condition, string stackTrace, LogType type)
		{
			if (_host == null)
			{
				Application.logMessageReceived -= OnLogMessage;
				return;
			}

			if (type != LogType.Exception)
			{
				return;
			}

			File.AppendAllText(Path.Combine(Application.persistentDataPath, FILE_NAME), condition + "\n" + stackTrace + "\n");
		}
	}
}
