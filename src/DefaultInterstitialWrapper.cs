using System.Collections;
using UnityEngine;

/// <summary>
/// Placeholder interstitial API. Requests only run a one-frame coroutine, and nothing is ever shown
/// or cached; starting, stopping and requests by location are logged.
/// </summary>
public class DefaultInterstitialWrapper
{
	public static void add_auto_cache_placement( string placement )
	{
	}

	public static void back_button_pressed()
	{
	}

	public static void create_platform_interstitial( Hashtable value_table )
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
	/// Completes after one frame with no effect, so a request never leads to a loaded interstitial.
	/// </summary>
	private static IEnumerator fake_load_fail()
	{
		yield return null;
	}

	public static bool has_cached_interstitial()
	{
		return false;
	}

	public static bool has_cached_interstitial( string location )
	{
		return false;
	}

	public static void init( string appId )
	{
		Debug.Log("DefaultInterstitialWrapper: init " + appId);
	}

	public static void init( string secret, string token )
	{
		// Both arguments are written to the log exactly as given.
		Debug.Log("DefaultInterstitialWrapper: init " + secret + " " + token);
	}

	public static void request_interstitial( bool cache )
	{
		// A new owner object per call keeps CoroutineManager from rejecting repeated requests as a
		// duplicate key, so each request occupies a pooled component for one frame.
		CoroutineManager.Instance.start_coroutine( new object(), "fake_load_fail", fake_load_fail() );
	}

	public static void request_interstitial( string location, bool cache )
	{
		Debug.Log("DefaultInterstitialWrapper: request_interstitial " + location + " " + cache);
		// This behaves like the other overload apart from the log line above.
		CoroutineManager.Instance.start_coroutine( new object(), "fake_load_fail", fake_load_fail() );
	}

	public static void set_auto_cache_interstitials( bool cache )
	{
	}

	public static void set_callback_handler( string target )
	{
	}

	public static void show_cached_interstitial()
	{
	}

	public static void stop()
	{
		Debug.Log("DefaultInterstitialWrapper: stop");
	}

	public static void unpaused()
	{
	}
}
