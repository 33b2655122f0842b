using System.IO;
using UnityEngine;

/// <summary>
/// The log level set by DebugManager, and raw lines appended to a file under persistentDataPath.
/// </summary>
public static class LoggerUtilities
{
	private static LogLevel s_log_level = LogLevel.LogNone;

	public static void set_log_level(LogLevel level)
	{
		s_log_level = level;
	}

	public static void log_raw(string message, string file)
	{
		File.AppendAllText(Path.Combine(Application.persistentDataPath, file), message + "\n");
	}
}
