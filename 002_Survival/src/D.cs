using Acme.SimpleLogger;
using UnityEngine;

/// <summary>
/// Short log helper: D.Log writes its arguments on one line, D.Plain starts a styled line.
/// </summary>
public static class D
{
	public static void Log(params object[] values)
	{
		Debug.Log(string.Join(" ", values));
	}

	public static LogLine Plain(params object[] values)
	{
		return new LogLine(string.Join(" ", values));
	}
}
