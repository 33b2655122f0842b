/*
 * Routes the IInterstitial and AdWrapperBase calls to the static GCUpsightInterstitial wrapper.
 * initialize starts that wrapper only outside the editor and only when both Playhaven ids are
 * configured. It records success in m_initialized, which shutdown checks before stopping and
 * destroying the wrapper. The interface members are implemented explicitly, so cache, show and the
 * lifecycle hooks can be reached only through an IInterstitial reference. Banner creation, test
 * mode, pause and quit do nothing.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// An Upsight implementation for the AdWrapperManager
/// interface of interstitial ads.
/// </summary>
public sealed class UpsightAdapter : 
    AdWrapperBase, 
    IInterstitial
{
    //---------------------------------------------------------------------
    // Members
    //---------------------------------------------------------------------
    private bool m_initialized;

    //---------------------------------------------------------------------
    // Methods
    //---------------------------------------------------------------------
    void IInterstitial.cache(
            string placement_alias)
    {
        GCUpsightInterstitial.cache_interstitial(placement_alias);
    }

    //---------------------------------------------------------------------

    void IInterstitial.on_pause()
    {
        
    }

    //---------------------------------------------------------------------

    void IInterstitial.on_quit()
    {
        
    }
    
    //---------------------------------------------------------------------
    
    void IInterstitial.on_unpause()
    {
		// Only unpause is forwarded. Pause and quit are empty.
		GCUpsightInterstitial.unpaused();
    }

    //---------------------------------------------------------------------

    void IInterstitial.show(
            string placement_alias)
    {
        GCUpsightInterstitial.show_interstitial(placement_alias);
    }

    //---------------------------------------------------------------------
    // AdWrapperBase Functions
    //---------------------------------------------------------------------
    public override void create_platform_banner(System.Collections.Hashtable value_table)
    {
        
    }

    //---------------------------------------------------------------------

    public override void create_platform_interstitial(System.Collections.Hashtable value_table)
    {
		// The value table is handed to the wrapper as received.
		GCUpsightInterstitial.create_platform_interstitial(value_table);
    }

    //---------------------------------------------------------------------

    public override void enable_test_mode()
    {
        
    }

    //---------------------------------------------------------------------

    public override string get_identity()
    {
        return "Upsight";
    }

    //---------------------------------------------------------------------

    public override void initialize(
            string callback_handler)
    {
        // The secret and the id are checked separately, and both must be present for the init path
        // below to run.
        bool has_secret = AppIDs.has_string_id(ValidAppIDs.PlayhavenSecret);
        bool has_key = AppIDs.has_string_id(ValidAppIDs.PlayhavenID);

        if (!Application.isEditor &&
            has_key &&
            has_secret)
        {
			GCUpsightInterstitial.set_callback_handler(callback_handler);
            GCUpsightInterstitial.init(AppIDs.PlayhavenSecret, AppIDs.PlayhavenID);

            // Set only on this path, so in the editor or without both ids m_initialized stays
            // false and shutdown does nothing.
            m_initialized = true;
        }
    }

    //---------------------------------------------------------------------

    public override void shutdown()
    {
        if (m_initialized)
        {
            GCUpsightInterstitial.stop();
            GCUpsightInterstitial.destroy();
        }
    }    
}
