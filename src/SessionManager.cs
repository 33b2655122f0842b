using System;
using UnityEngine;

/// <summary>
/// Turns the engine's pause and quit callbacks into session events. A resume after more than
/// NEW_SESSION_PAUSE_SECONDS of real time away starts a new session.
/// </summary>
public static class SessionManager
{
	public const float NEW_SESSION_PAUSE_SECONDS = 30f * 60f;

	private static float s_pause_realtime;

	public static event Action<bool> OnApplicationPauseEvent;
	public static event Action<bool> OnApplicationResumeEvent;
	public static event Action OnApplicationQuitEvent;

	public static void initialize()
	{
		UnityEventManager.Instance.on_unity_pause_event -= on_unity_pause_listener;
		UnityEventManager.Instance.on_unity_pause_event += on_unity_pause_listener;
		UnityEventManager.Instance.on_unity_quit_event -= on_unity_quit_listener;
		UnityEventManager.Instance.on_unity_quit_event += on_unity_quit_listener;
	}

	private static void on_unity_pause_listener(bool paused)
	{
		if (paused)
		{
			s_pause_realtime = Time.realtimeSinceStartup;
			if (OnApplicationPauseEvent != null)
			{
				OnApplicationPauseEvent(true);
			}
		}
		else if (OnApplicationResumeEvent != null)
		{
			OnApplicationResumeEvent(Time.realtimeSinceStartup - s_pause_realtime >= NEW_SESSION_PAUSE_SECONDS);
		}
	}

	private static void on_unity_quit_listener()
	{
		if (OnApplicationQuitEvent != null)
		{
			OnApplicationQuitEvent();
		}
	}
}
