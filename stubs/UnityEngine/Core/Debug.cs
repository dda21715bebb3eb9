// Stand-in for UnityEngine.Debug (Unity engine): console messages, printed to the console and passed to
// Application.logMessageReceived.
using System;

namespace UnityEngine
{
	public static class Debug
	{

		public static void Log(object message) => Write(LogType.Log, message);

		/// <summary>
		/// The context is ignored in this stub; Unity uses it to highlight that object in the
		/// editor.
		/// </summary>
		public static void Log(object message, Object context) => Write(LogType.Log, message);

		public static void LogWarning(object message) => Write(LogType.Warning, message);

		public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);

		public static void LogError(object message) => Write(LogType.Error, message);

		public static void LogError(object message, Object context) => Write(LogType.Error, message);

		public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));

		public static void LogException(Exception exception) => Write(LogType.Exception, exception);

		public static void LogException(Exception exception, Object context) => Write(LogType.Exception, exception);

		public static void Assert(bool condition)
		{
			if (!condition)
				Write(LogType.Assert, "Assertion failed");
		}

		public static void Assert(bool condition, object message)
		{
			if (!condition)
				Write(LogType.Assert, message);
		}

		private static void Write(LogType type, object message)
		{
			string text = message is Exception e ? $"{e.GetType().Name}: {e.Message}" : message?.ToString() ?? "Null";
			string trace = message is Exception ex ? ex.StackTrace ?? string.Empty : string.Empty;
			if (type == LogType.Log)
				Console.WriteLine(text);
			else
				Console.Error.WriteLine($"{type}: {text}{(trace.Length > 0 ? Environment.NewLine + trace : string.Empty)}");
			Application.RaiseLog(text, trace, type);
		}
	}
}
