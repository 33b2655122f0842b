using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

// The ad partners' adapters as AdWrapperManager starts them (Main's on_setup) on the SDK
// placeholders, which log starting, stopping and requests by location.
[Collection("engine")]
public class AdsTests
{
	static AdWrapperManager Ads { get { return MonoBehaviourSingleton<AdWrapperManager>.Instance; } }

	// The placeholders' lines with the given prefix (e.g. "DefaultBannerWrapper: init "), prefix cut off.
	static List<string> lines(StringWriter log, string prefix)
	{
		return log.ToString().Split('\n').Select(x => x.TrimEnd()).Where(x => x.StartsWith("[Log] " + prefix))
			.Select(x => x.Substring(6 + prefix.Length)).ToList();
	}

	static List<string> inits(StringWriter log)
	{
		return lines(log, "DefaultBannerWrapper: init ").Concat(lines(log, "DefaultInterstitialWrapper: init "))
			.Concat(lines(log, "DefaultIncentivizedWrapper: init ")).OrderBy(x => x).ToList();
	}

	[Fact]
	public void initialize_starts_partners_only_where_their_ids_are_present_and_shutdown_stops_only_those()
	{
		// The asset's table holds every partner's IDs: each ad kind of each partner starts, and
		// quitting stops the two banners and three interstitials.
		Harness.start();
		StringWriter log = Harness.capture_log();
		Ads.on_setup();
		List<string> expected = new List<string> { AppIDs.MoPubBannerID, AppIDs.MoPubInterstitialID, AppIDs.MoPubIncentivizedID,
			AppIDs.InMobiBannerID, AppIDs.InMobiInterstitialID, AppIDs.PlayhavenSecret + " " + AppIDs.PlayhavenID };
		Assert.Equal(expected.OrderBy(x => x), inits(log));
		Assert.Contains("[Log] AdWrapperManager: initialized Upsight", log.ToString());
		EngineHost.quit();
		Assert.Equal(2, lines(log, "DefaultBannerWrapper: destroy_banner").Count);
		Assert.Equal(3, lines(log, "DefaultInterstitialWrapper: stop").Count);

		// A platform the asset holds no IDs for: nothing starts, and quitting stops nothing.
		Harness.start();
		log = Harness.capture_log();
		Inspector.set(AppIDs.Instance, "m_platform_name", "NoAdsPlatform");
		Ads.on_setup();
		EngineHost.quit();
		Assert.Empty(inits(log));
		Assert.Empty(lines(log, "DefaultBannerWrapper: destroy_banner"));
		Assert.Empty(lines(log, "DefaultInterstitialWrapper: stop"));
	}

	[Fact]
	public void mopub_picks_the_placement_interstitial_id_when_the_asset_has_one()
	{
		Harness.start();
		StringWriter log = Harness.capture_log();
		string placement_id = AppIDs.get_string_id("mopub_interstitial_id_GameStart");
		Assert.NotEqual(AppIDs.MoPubInterstitialID, placement_id);
		Ads.cache_interstitial("GameStart");
		Ads.show_interstitial("Idle");
		Assert.Equal(new[] { placement_id + " True", AppIDs.MoPubInterstitialID + " False" }, lines(log, "DefaultInterstitialWrapper: request_interstitial "));
	}

	[Fact]
	public void banner_is_refused_while_offline()
	{
		// No connection test can reach the broadcast address: the device stays offline.
		Environment.SetEnvironmentVariable("NTP_SERVER", "255.255.255.255");
		try
		{
			Harness.start();
			Assert.False(NetworkStateManager.isConnected);
			Assert.False(Ads.enable_banner(30, AdSystemBannerPosition.Bottom, null));
		}
		finally
		{
			Environment.SetEnvironmentVariable("NTP_SERVER", null);
		}
		Harness.start();
		Harness.run_until(() => NetworkStateManager.isConnected, 3);
		Assert.True(Ads.enable_banner(30, AdSystemBannerPosition.Bottom, null));
	}

	[Fact]
	public void cached_interstitial_and_incentivized_requests_run_their_load_coroutine_to_its_end()
	{
		Harness.start();
		Ads.cache_interstitial("GameStart");
		Ads.cache_incentivized("GameStart");
		CoroutineComponent[] loads = CoroutineManager.Instance.GetComponents<CoroutineComponent>()
			.Where(x => x.IsCoroutineRunning && x.CoroutineName == "fake_load_fail").ToArray();
		Assert.Equal(2, loads.Length);
		Harness.frames(2);
		Assert.All(loads, x => Assert.False(x.IsCoroutineRunning));
	}
}
