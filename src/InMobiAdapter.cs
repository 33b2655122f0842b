/*
 * Ad adapter that forwards banner and interstitial calls to the GCInMobiBanner and
 * GCInMobiInterstitial wrappers and reports the identity "InMobi". initialize comes first. Outside
 * the editor it registers the callback handler with both wrappers. It then starts each ad type
 * only when AppIDs holds an ID for it and records which ones it started, so shutdown tears down
 * only those.
 */
using System.Collections;
using UnityEngine;

public sealed class InMobiAdapter : AdWrapperBase, IBanner, IInterstitial {
	private bool m_banner_initialized    = false;
	private bool m_interstitial_initialized = false;
	
	public override void create_platform_banner(Hashtable value_table) {
		GCInMobiBanner.create_platform_banner(value_table);
	}
	
	public override void create_platform_interstitial(Hashtable value_table) {
		GCInMobiInterstitial.create_platform_interstitial(value_table);
	}
	
	public sealed override void enable_test_mode() {
		GCInMobiInterstitial.enable_test_mode();
		GCInMobiBanner.enable_test_mode();
	}
	
	public override string get_identity() {
		return "InMobi";
	}
	
	public override void initialize(string callback_handler) {
		// In the editor nothing is set up and both flags stay false, so shutdown does nothing
		// there.
		if (Application.isEditor) {
			return;
		}
		
		GCInMobiInterstitial.set_callback_handler(callback_handler);
		GCInMobiBanner.set_callback_handler(callback_handler);

		this.m_banner_initialized = AppIDs.has_string_id(ValidAppIDs.InMobiBannerID);
		this.m_interstitial_initialized = AppIDs.has_string_id(ValidAppIDs.InMobiInterstitialID);

		if (this.m_interstitial_initialized) {
			GCInMobiInterstitial.init(AppIDs.InMobiInterstitialID);
		}

		if (this.m_banner_initialized) {
			GCInMobiBanner.init(AppIDs.InMobiBannerID);
		}
	}
	
	public override void shutdown() {
		if (this.m_banner_initialized) {
			((IBanner)this).disable();
		}
		
		if (this.m_interstitial_initialized) {
			GCInMobiInterstitial.stop();
			GCInMobiInterstitial.destroy();
		}
	}

	#region IBanner

	void IBanner.disable() {
		GCInMobiBanner.destroy_banner();
	}
	
	bool IBanner.enable(int refresh_frequency_in_sec, AdSystemBannerPosition position, string params_in) {
		// Returns false in the editor so callers know no banner exists; otherwise it creates one
		// with the given refresh and position and does not use params_in.
		if (Application.isEditor) return false;
		
		GCInMobiBanner.create_banner(refresh_frequency_in_sec, position);
		return true;
	}

	void IBanner.hide() {
		GCInMobiBanner.hide_banner();
	}


	void IBanner.next() {
		GCInMobiBanner.refresh_banner();
	}

	void IBanner.show() {
		GCInMobiBanner.show_banner();
	}

	#endregion

	#region IInterstitial

	void IInterstitial.cache(string placement_alias) {
		// The alias is not used; cache and show differ only in the flag passed to
		// request_interstitial, true here and false in show.
		GCInMobiInterstitial.request_interstitial(true);
	}

	void IInterstitial.on_pause() {
	}
	
	void IInterstitial.on_quit() {
	}

	void IInterstitial.on_unpause() {
		GCInMobiInterstitial.unpaused();
	}

	void IInterstitial.show(string placement_alias) {
		GCInMobiInterstitial.request_interstitial(false);
	}

	#endregion
}
