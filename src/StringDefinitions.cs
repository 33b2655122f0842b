using System;

/// <summary>
/// Builds the display texts of amounts, objectives and timers.
/// </summary>
public static class StringDefinitions
{
	public static string build_string(PlayerResourceType resource_type, int amount)
	{
		return amount.ToString("N0") + " " + resource_type;
	}

	public static string build_string(RewardResource reward)
	{
		return build_string(reward.ResourceType, reward.Amount);
	}

	public static string build_description(ObjectiveBase objective)
	{
		ObjectiveAcquisitionBase acquisition = objective as ObjectiveAcquisitionBase;
		if (acquisition != null)
		{
			return objective.ObjectiveType + " " + acquisition.CurrentAcquisition + "/" + acquisition.RequiredAcquisition;
		}
		return objective.ObjectiveType + " " + Math.Round(objective.Progress * 100f) + "%";
	}

	/// <summary>
	/// For example 1:02:03 for 62 minutes 3 seconds, and 2d 01:00:00 past a day.
	/// </summary>
	public static string build_timer(TimeSpan time)
	{
		string clock = string.Format("{0}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
		return time.Days > 0 ? time.Days + "d " + clock : clock;
	}
}
