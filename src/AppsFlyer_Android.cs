/*
 * Calls static methods of a Java class through Unity's JNI wrapper. The AndroidJavaClass is
 * created on first use and then reused. Each method packs its arguments into an object array and
 * calls the Java method of the same name, so names and argument types must match the Java side.
 */
using UnityEngine;

public class AppsFlyer_Android
{
	private static AndroidJavaClass s_plugin_class;
	private static AndroidJavaObject PluginInstance
	{
		get
		{
			if (s_plugin_class == null)
			{
				s_plugin_class = new AndroidJavaClass("com.dalratec.GCAppsFlyer");
			}
			return s_plugin_class;
		}
	}

	public static void initialize(string app_id, string advertiser_id)
	{
		object[] args = { app_id, advertiser_id };
		PluginInstance.CallStatic("initialize", args);
	}

	public static void track_event(string event_name)
	{
		object[] args = { event_name };
		PluginInstance.CallStatic("track_event", args);
	}

	public static void track_player_level(int level)
	{
		object[] args = { level };
		PluginInstance.CallStatic("track_player_level", args);
	}

	public static void track_purchase(float revenue_amount)
	{
		object[] args = { revenue_amount };
		PluginInstance.CallStatic("track_purchase", args);
	}
}
