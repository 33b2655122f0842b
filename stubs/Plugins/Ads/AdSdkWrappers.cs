// Stand-in for the ad SDK plug-ins' C# wrappers (AppLovin, InMobi, MoPub, Upsight). Each wrapper is
// the project's placeholder of its kind (DefaultBannerWrapper, DefaultInterstitialWrapper,
// DefaultIncentivizedWrapper); only the calls the placeholders lack are added here.
using System.Collections;
using UnityEngine;

public class GCInMobiBanner : DefaultBannerWrapper
{
}

public class GCMoPubBanner : DefaultBannerWrapper
{
}

public class GCInMobiInterstitial : DefaultInterstitialWrapper
{
}

public class GCMoPubInterstitial : DefaultInterstitialWrapper
{
}

public class GCMoPubIncentivized : DefaultIncentivizedWrapper
{
}

public class GCUpsightInterstitial : DefaultInterstitialWrapper
{
	public static void cache_interstitial(string placement)
	{
		request_interstitial(placement, true);
	}

	public static void show_interstitial(string placement)
	{
		request_interstitial(placement, false);
	}
}

public class GCAppLovin : DefaultIncentivizedWrapper
{
	// AppLovin reads its SDK key from the app's manifest, so init takes none.
	public static void init()
	{
		Debug.Log("GCAppLovin: init");
	}

	public static void enable_logging()
	{
		enable_sdk_logging();
	}

	public static void show_incentivized(Hashtable data)
	{
		request_incentivized(data["PLACEMENT_ID"] as string, false);
	}
}
