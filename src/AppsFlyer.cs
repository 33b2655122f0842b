/*
 * Forwards AppsFlyer tracking to the Android bridge, initializing it with the development key from
 * AppIDs. Tracking calls made before initialize are dropped.
 */
using UnityEngine;

public class AppsFlyer
{
	private static bool s_initialized = false;

	public static void initialize(string advertiser_id)
	{
		AppsFlyer_Android.initialize(AppIDs.AppsFlyerDevelopmentKey, advertiser_id);
		s_initialized = true;
	}

	public static void track_event(string event_name)
	{
		if (s_initialized)
		{
			AppsFlyer_Android.track_event(event_name);
		}
	}

	public static void track_player_level(int level)
	{
		if (s_initialized)
		{
			AppsFlyer_Android.track_player_level(level);
		}
	}

	public static void track_purchase(string revenue_amount)
	{
		float converted_amount;
		// The amount arrives as text and is parsed by float.TryParse under the current culture.
		// For example, "4.99" sends 4.99f, while "abc" sends nothing.
		if (s_initialized && float.TryParse(revenue_amount, out converted_amount))
		{
			AppsFlyer_Android.track_purchase(converted_amount);
		}
	}
}
