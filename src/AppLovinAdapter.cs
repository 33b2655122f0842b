/*
 * Adapts the AppLovin plugin to the ad wrapper interfaces and forwards incentivized ad creation
 * and display to GCAppLovin. initialize must run first: it registers the callback handler,
 * initializes the plugin, enables logging and sets the static flag that show checks. The banner,
 * interstitial, caching and pause methods have empty bodies.
 */
using System.Collections;
using UnityEngine;

public sealed class AppLovinAdapter : AdWrapperBase, IIncentivized, IInterstitial
{
	public override void initialize(string callback_handler)
	{
		GCAppLovin.set_callback_handler(callback_handler);
		GCAppLovin.init();
		GCAppLovin.enable_logging();

		s_initialized = true;
	}

	public override void create_platform_banner(Hashtable value_table)
	{
	}

	public override void create_platform_incentivized(Hashtable value_table)
	{
		GCAppLovin.create_platform_incentivized(value_table);
	}

	public override void create_platform_interstitial(Hashtable value_table)
	{
	}

	public override void enable_test_mode()
	{
	}

	public override string get_identity()
	{
		return "AppLovin";
	}

	void IIncentivized.cache(string placement_alias)
	{
	}

	void IIncentivized.on_pause()
	{
	}

	void IIncentivized.on_quit()
	{
	}

	void IIncentivized.on_unpause()
	{
	}

	void IIncentivized.show(string placement_alias)
	{
		// Before initialize has run, show does nothing. The Hashtable carries the placement and
		// this adapter's identity string to the plugin.
		if        (s_initialized)
		{
			var data = new Hashtable();
			data["PLACEMENT_ID"] = placement_alias;
			data["GC_PLATFORM_NAME"] = this.get_identity();
			GCAppLovin.show_incentivized(data);
		}
	}
	
	void IInterstitial.cache(string placement_alias)
	{
	}

	void IInterstitial.on_pause()
	{
	}

	void IInterstitial.on_quit()
	{
	}

	void IInterstitial.on_unpause()
	{
	}

	void IInterstitial.show(string placement_alias)
	{
	}

	public override void shutdown()
	{
	}

	private static bool s_initialized = false;
}
