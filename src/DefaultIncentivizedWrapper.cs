using System.Collections;
using UnityEngine;

/// <summary>
/// Placeholder rewarded-ad API. Nothing is ever cached, so the has_cached methods always return
/// false; starting is logged.
/// </summary>
public class DefaultIncentivizedWrapper
{
	public static void add_auto_cache_placement( string placement )
	{
	}

	public static void back_button_pressed()
	{
	}

	public static void create_platform_incentivized( Hashtable value_table )
	{
	}

	public static void destroy()
	{
	}

	public static void enable_sdk_logging()
	{
	}

	public static void enable_test_mode()
	{
	}

	/// <summary>
	/// Yields a single frame and ends, so its pooled component returns to CoroutineManager one
	/// frame later.
	/// </summary>
	private static IEnumerator fake_load_fail()
	{
		yield return null;
	}

	public static bool has_cached_incentivized()
	{
		return false;
	}

	public static bool has_cached_incentivized( string location )
	{
		return false;
	}

	public static void init( string appId )
	{
		Debug.Log("DefaultIncentivizedWrapper: init " + appId);
	}

	public static void init( string secret, string token )
	{
	}

	public static void request_incentivized( bool cache )
	{
		// A fresh object is the owner on each call, so the caller and name key never matches an
		// earlier request. Repeated requests each get their own component instead of being
		// refused.
		CoroutineManager.Instance.start_coroutine( new object(), "fake_load_fail", fake_load_fail() );
	}

	public static void request_incentivized( string location, bool cache )
	{
		// This takes the same path as the overload above; location and cache are ignored.
		CoroutineManager.Instance.start_coroutine( new object(), "fake_load_fail", fake_load_fail() );
	}

	public static void set_callback_handler( string target )
	{
	}

	public static void show_cached_incentivized()
	{
	}

	public static void stop()
	{
	}

	public static void unpaused()
	{
	}
}
