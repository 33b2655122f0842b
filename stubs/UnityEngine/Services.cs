// Part of the stand-in for the Unity engine: time, touch input, screen, application facts and the
// debug log. EngineHost feeds and resets them.
using System;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal static double s_time;
		internal static float s_delta_time;
		internal static readonly float s_fixed_delta_time = 0.02f;
		internal static int s_frame_count;
		internal static Stopwatch s_real = Stopwatch.StartNew();
		// Time the device spent away (EngineHost.sleep).
		internal static double s_slept;

		public static float time => (float)s_time;
		public static float deltaTime => s_delta_time;
		public static float fixedDeltaTime => s_fixed_delta_time;
		public static float realtimeSinceStartup => (float)(s_real.Elapsed.TotalSeconds + s_slept);
		public static int frameCount => s_frame_count;
	}

	public enum TouchPhase { Began = 0, Ended = 3 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	// Holds the touches EngineHost.set_touches gave, for one frame.
	public static class Input
	{
		internal static Touch[] s_touches = new Touch[0];

		public static int touchCount => s_touches.Length;
		public static Touch GetTouch(int index) => s_touches[index];
	}

	public static class Screen
	{
		// A portrait phone, which the game's aspect ratio table expects.
		internal static int s_width = 720, s_height = 1280;

		public static int width => s_width;
		public static int height => s_height;
	}

	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
	}

	public static class Application
	{
		internal static string s_persistent_data_path;

		public static bool isEditor => false;
		public static RuntimePlatform platform => RuntimePlatform.Android;

		// PERSISTENT_DATA_PATH, else ~/.local/share/prizeclaw, unless the host set one; created if missing.
		public static string persistentDataPath
		{
			get
			{
				string path = s_persistent_data_path ?? Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "prizeclaw");
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}

	// One line per message to EngineHost.log.
	public static class Debug
	{
		static readonly object s_lock = new object();

		public static bool isDebugBuild => false;

		public static void Log(object message) => write("Log", message);
		public static void LogWarning(object message) => write("Warning", message);
		public static void LogError(object message) => write("Error", message);
		public static void LogException(Exception exception) => write("Exception", exception);

		static void write(string level, object message)
		{
			TextWriter log = EngineHost.log;
			if (log is null)
				return;
			string text = (message is null ? "Null" : message.ToString()).Replace("\r\n", "\n").Replace("\n", " | ");
			// Game code logs from socket threads too.
			lock (s_lock)
				log.WriteLine("[" + level + "] " + text);
		}
	}
}
