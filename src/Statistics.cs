using System;

/// <summary>
/// Play statistics. Only the grab-attempt count is kept: each change raises
/// on_grab_attempts_changed_event with its delta.
/// </summary>
public static class Statistics
{
	private static int s_grab_attempts;

	public static event Action<int> on_grab_attempts_changed_event;

	public static int GrabAttempts
	{
		get { return s_grab_attempts; }
		set
		{
			int delta = value - s_grab_attempts;
			s_grab_attempts = value;
			if (delta != 0 && on_grab_attempts_changed_event != null)
			{
				on_grab_attempts_changed_event(delta);
			}
		}
	}
}
