/*
 * Adapts static plugin calls for banner, interstitial and incentivized ads to the game's IBanner,
 * IInterstitial and IIncentivized interfaces. initialize must run first. Outside the editor it
 * stores the single instance and checks which of the three ad units have an ID in AppIDs. It then
 * gives every plugin class the callback handler name and initializes only the units that have an
 * ID. Later calls forward straight to the plugin classes; interstitial requests first try a
 * placement-specific ID built from the default placement name and the alias. The two static
 * override methods re-initialize a unit through the stored instance.
 */
using UnityEngine;
using System.Collections;

public sealed class MoPubAdapter : AdWrapperBase, IBanner, IInterstitial, IIncentivized
{
    public override void create_platform_banner(Hashtable value_table)
    {
    }
    
    public override void create_platform_interstitial(Hashtable value_table)
    {
    }
    
    public override void create_platform_incentivized(Hashtable value_table)
    {
    }

    /// <summary>
    /// These three flags are set by initialize from whether AppIDs holds an ID for each unit, and
    /// forced to true by the override methods; shutdown reads the banner and interstitial flags to
    /// decide what to tear down.
    /// </summary>
    private bool m_banner_available = false;
    private bool m_interstitial_available = false;
    private bool m_incentivized_available = false;
    
    public override void enable_test_mode()
    {
    }
    
    public override string get_identity()
    {
        return "MoPub";
    }

    public override void initialize(string callback_handler)
    {
        // In the editor nothing is set up, so s_instance stays null and all three flags stay
        // false.
        if (!Application.isEditor)
        {
            s_instance = this;                
            m_banner_available = AppIDs.has_string_id(ValidAppIDs.MoPubBannerID);
            m_interstitial_available = AppIDs.has_string_id(ValidAppIDs.MoPubInterstitialID);
            m_incentivized_available = AppIDs.has_string_id(ValidAppIDs.MoPubIncentivizedID);
            // Every plugin class gets the handler name, including units that have no ID and are
            // never initialized below.
            GCMoPubInterstitial.set_callback_handler(callback_handler);
            GCMoPubIncentivized.set_callback_handler(callback_handler);
            GCMoPubBanner.set_callback_handler(callback_handler);
            if (m_interstitial_available)
            {
                // The name of this enum entry becomes the prefix for the placement-specific
                // lookups done in cache and show.
                m_interstitial_default_placement = AppIDs.get_app_id_name_by_enum(ValidAppIDs.MoPubInterstitialID);
                GCMoPubInterstitial.init(AppIDs.MoPubInterstitialID);
            }
            if (m_banner_available)
            {
                GCMoPubBanner.init(AppIDs.MoPubBannerID);
            }
            if (m_incentivized_available)
            {
                GCMoPubIncentivized.init(AppIDs.MoPubIncentivizedID);
            }
        }
    }
    
    public override void shutdown()
    {
        if (m_banner_available)
        {
            ((IBanner)this).disable();
        }     
        if (m_interstitial_available)
        {
            GCMoPubInterstitial.stop();
            GCMoPubInterstitial.destroy();
        }
    }

    void IBanner.disable()
    {
        GCMoPubBanner.destroy_banner();
    }
    
    /// <summary>
    /// Returns false without touching the plugin in the editor or when NetworkStateManager last saw
    /// no connection; params_in is not used.
    /// </summary>
    bool IBanner.enable(int refresh_frequency_in_sec, AdSystemBannerPosition position, string params_in)
    {
        if (Application.isEditor)
        {
            return false;
        }
        if (!NetworkStateManager.isConnected)
        {
            return false;
        }

        GCMoPubBanner.create_banner(refresh_frequency_in_sec, position);
        return true;
    }
        
    void IBanner.hide()
    {
        GCMoPubBanner.hide_banner();
    }

    void IBanner.next()
    {
        GCMoPubBanner.refresh_banner();
    }
    
    void IBanner.show()
    {
        GCMoPubBanner.show_banner();
    }

    /// <summary>
    /// The alias is ignored here and in show; cache passes true and show passes false to the same
    /// request call.
    /// </summary>
    void IIncentivized.cache(string placement_alias)
    {
        GCMoPubIncentivized.request_incentivized(true);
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
        GCMoPubIncentivized.request_incentivized(false);
    }

    /// <summary>
    /// Looks up the key default placement + "_" + alias: a default placement named P and alias
    /// "menu" give "P_menu". If that ID exists and is non-empty it is requested; otherwise the
    /// interstitial ID from AppIDs is used. Only the true flag sets this apart from show.
    /// </summary>
    void IInterstitial.cache(string placement_alias)
    {
        string final_alias = string.Empty;
        if (AppIDs.has_string_id(m_interstitial_default_placement + "_" + placement_alias))
        {
            final_alias = AppIDs.get_string_id(m_interstitial_default_placement + "_" + placement_alias );
        }

        if (!string.IsNullOrEmpty(final_alias))
        {
            GCMoPubInterstitial.request_interstitial(final_alias, true);
        }
        else
        {
            GCMoPubInterstitial.request_interstitial(AppIDs.MoPubInterstitialID, true);
        }
    }
    
    void IInterstitial.on_pause()
    {
    }
    
    void IInterstitial.on_quit()
    {
    }
    
    void IInterstitial.on_unpause()
    {
        GCMoPubInterstitial.unpaused();
    }
    
    void IInterstitial.show(string placement_alias)
    {
        string final_alias = string.Empty;
        if (AppIDs.has_string_id(m_interstitial_default_placement + "_" + placement_alias) )
        {
            final_alias = AppIDs.get_string_id(m_interstitial_default_placement + "_" + placement_alias );
        }

        if (!string.IsNullOrEmpty(final_alias))
        {
            GCMoPubInterstitial.request_interstitial(final_alias, false);
        }
        else
        {
            GCMoPubInterstitial.request_interstitial(AppIDs.MoPubInterstitialID, false);
        }
    }
    
    /// <summary>
    /// Writes through s_instance, so it needs initialize to have already run outside the editor; it
    /// marks the banner available, so shutdown will destroy it, and initializes the plugin again
    /// with the given ID.
    /// </summary>
    public static void set_mopub_banner_override(string banner_id)
    {
        s_instance.m_banner_available = true;
        GCMoPubBanner.init(banner_id);
    }
    
    // Call this to override the default interstitial id
    public static void set_mopub_interstitial_override(string interstitial_id)
    {
        s_instance.m_interstitial_available = true;
        GCMoPubInterstitial.init(interstitial_id);
    }
    
    /// <summary>
    /// While empty, the lookup key in cache and show is just "_" followed by the alias.
    /// </summary>
    private string m_interstitial_default_placement = string.Empty;
    /// <summary>
    /// Set only by initialize outside the editor; both static override methods depend on it.
    /// </summary>
    private static MoPubAdapter s_instance = null;
}
