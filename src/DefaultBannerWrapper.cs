using System.Collections;
using UnityEngine;

/// <summary>
/// Placeholder banner API. Every call does nothing (starting and destroying only log), so callers can
/// run without an ad provider.
/// </summary>
public class DefaultBannerWrapper
{
	public static void create_banner( int refresh_frequency, AdSystemBannerPosition position )
	{
	}

	public static void create_banner( int refresh_frequency, AdSystemBannerPosition position, string placementId )
	{
	}

	public static void create_platform_banner( Hashtable value_table )
	{
	}

	public static void destroy_banner()
	{
		Debug.Log("DefaultBannerWrapper: destroy_banner");
	}

	public static void enable_sdk_logging()
	{
	}

	public static void enable_test_mode()
	{
	}

	public static void hide_banner()
	{
	}

	public static void init()
	{
	}

	public static void init( string appId )
	{
		Debug.Log("DefaultBannerWrapper: init " + appId);
	}

	public static void init( string publisherId, string appId )
	{
	}

	public static void refresh_banner()
	{
	}

	public static void set_callback_handler( string target )
	{
	}

	public static void show_banner()
	{
	}
}
