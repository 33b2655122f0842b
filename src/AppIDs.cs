/*
 * Maps each ValidAppIDs value to a per-platform string or string list stored in a ScriptableObject
 * asset loaded from Resources. The static accessors and the get_string_id and has_string_id
 * overloads all go through Instance, which loads the asset once and sorts each platform's AppID
 * list by name. A lookup first picks the GDataKeyValuePair whose platform name matches the
 * serialized m_platform_name, ignoring case. It then searches that collection for the snake_case
 * name from APP_ID_ENUMS_TO_NAMES, or for a name the caller passes. A platform or entry that isn't
 * found yields null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// Anything that will be shipped in a game that you don't want to have reverse engineered in any
// way should be an app id. This includes: keys for advertisers, analytics, marketing providers,
// remote logging, etc. 
public enum ValidAppIDs
{
	/// <summary>
	/// Members are resolved through APP_ID_ENUMS_TO_NAMES, so a new member needs a name entry there
	/// as well, or find_id_by_enum throws KeyNotFoundException when that member is asked for.
	/// </summary>
	AarkiClientSecurityID,
	AarkiPlacementID,
	AarkiPostbackSecurityID,
	AdMobID,
	AdMobMediationID,
	AppleID,
	ChartboostID,
	ChartboostSignature,
	FlurryID,
	InternalCrossPromotionID,
	JumptapAdSpotAlias,
	JumptapAlias,
	JumptapSiteAlias,
	MarketplaceSKU,
	MarketplaceURL,
	MillennialMediaBannerID,
	PackageBundleID,
	PlayhavenID,
	PlayhavenInterstitial,
	PlayhavenSecret,
	TapjoyID,
	TapjoyPayPerActionID,
	TapjoySecretKey,
	W3iID,
	W3iLegacyID,
	AndroidKeyName,
	AndroidKeyPassword,
	AndroidKeystorePassword,
	AmazonAppID,
	AmazonAppKey,
	FacebookID,
	FacebookURLSuffix,
	KontagentQAKey,
	KontagentProductionKey,
	AndroidPublicKey,
	CrittercismID,
	FacebookSecretKey,
	FacebookCallbackUrl,
	TwitterConsumerKey,
	TwitterConsumerSecret,
	TwitterCallbackUrl,
	FlurryVideoPlacementIDs,
	FlurryVideoMediationPlacement,
	PushWooshAppID,
	PushWooshProjectID,
	MillennialMediaTrackingID,
	InMobiBannerID,
	InMobiInterstitialID,
	MoPubBannerID,
	MoPubInterstitialID,
	MoPubIncentivizedID,
	MillennialMediaInterstitialID,
	LeanPlumID,
	LeanPlumDevelopmentKey,
	LeanPlumProductionKey,
	AppsFlyerDevelopmentKey,
	FyberAppID,
	FyberSecurityKey,
	AppLovinSDKKey,
	VungleAppID,
	HyprMXDistributorID,
	HyprMXPropertyID,
	AdColonyAppID,
	AdColonyV4VZoneID,
	AdMobInterstitialId,
}

public class AppIDs : ScriptableObject
{
	/// <summary>
	/// load_asset passes this to Resources.Load, which takes a path relative to a Resources folder
	/// without the extension; ASSET_FILE_PATH names the same asset as a full project path.
	/// </summary>
	public static readonly string ASSET_FILE_NAME = "AppIDs";
	public static readonly string ASSET_FILE_PATH = "Assets/Resources/AppIDs.asset";
	
/////////////////////////////////////////////////////////////////////////////////////////
// singleton
/////////////////////////////////////////////////////////////////////////////////////////
	private static AppIDs s_instance;
	/// <summary>
	/// Loaded lazily. If the asset can't be found, load_asset returns null, s_instance stays null
	/// and every later access calls Resources.Load again.
	/// </summary>
	public static AppIDs Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = load_asset();
			}
			return s_instance;
		}
	}
/////////////////////////////////////////////////////////////////////////////////////////
// public methods
/////////////////////////////////////////////////////////////////////////////////////////	
	
	// public accessors
	public static string AarkiClientSecurityID {get {return get_string_id(ValidAppIDs.AarkiClientSecurityID);}}
	/// <summary>
	/// Each accessor resolves through Instance and the platform collection on every read, so an
	/// entry that is missing returns null rather than throwing.
	/// </summary>
	public static string AarkiPlacementID {get {return get_string_id(ValidAppIDs.AarkiPlacementID);}}
	public static string AarkiPostbackSecurityID {get {return get_string_id(ValidAppIDs.AarkiPostbackSecurityID);}}
	public static string AdColonyAppID {get {return get_string_id(ValidAppIDs.AdColonyAppID);}}
	public static string AdColonyV4VZoneID {get {return get_string_id(ValidAppIDs.AdColonyV4VZoneID);}}
	public static string AdMobID {get {return get_string_id(ValidAppIDs.AdMobID);}}
	public static string AdMobInterstitialId {get {return get_string_id(ValidAppIDs.AdMobInterstitialId);}}
	public static string AdMobMediationID {get {return get_string_id(ValidAppIDs.AdMobMediationID);}}
	public static string AmazonAppID {get {return get_string_id(ValidAppIDs.AmazonAppID);}}
	public static string AndroidKeyName {get {return get_string_id(ValidAppIDs.AndroidKeyName);}}
	public static string AndroidKeyPassword {get {return get_string_id(ValidAppIDs.AndroidKeyPassword);}}
	public static string AndroidKeystorePassword {get {return get_string_id(ValidAppIDs.AndroidKeystorePassword);}}
	public static string AndroidPublicKey {get {return get_string_id(ValidAppIDs.AndroidPublicKey);}}
	public static string AppleID {get {return get_string_id(ValidAppIDs.AppleID);}}
	public static string AppLovinSDKKey {get {return get_string_id(ValidAppIDs.AppLovinSDKKey);}}
	public static string AppsFlyerDevelopmentKey {get {return get_string_id(ValidAppIDs.AppsFlyerDevelopmentKey);}}
	public static string ChartboostID {get {return get_string_id(ValidAppIDs.ChartboostID);}}
	public static string ChartboostSignature {get {return get_string_id(ValidAppIDs.ChartboostSignature);}}
	public static string CrittercismID {get {return get_string_id(ValidAppIDs.CrittercismID);}}
	public static string FacebookCallbackUrl {get {return get_string_id(ValidAppIDs.FacebookCallbackUrl);}}
	public static string FacebookID {get {return get_string_id(ValidAppIDs.FacebookID);}}
	public static string FacebookSecretKey {get {return get_string_id(ValidAppIDs.FacebookSecretKey);}}
	public static string FacebookURLSuffix {get {return get_string_id(ValidAppIDs.FacebookURLSuffix);}}
	public static string FlurryID {get {return get_string_id(ValidAppIDs.FlurryID);}}
	public static string FlurryVideoMediationPlacement {get {return get_string_id(ValidAppIDs.FlurryVideoMediationPlacement);}}
	/// <summary>
	/// Returns the entry's StringListID rather than its StringID, or null when the entry is
	/// missing.
	/// </summary>
	public static List<string> FlurryVideoPlacementIDs {get {return get_string_id_list(ValidAppIDs.FlurryVideoPlacementIDs);}}
	public static string FyberAppID {get {return get_string_id(ValidAppIDs.FyberAppID);}}
	public static string FyberSecurityKey {get {return get_string_id(ValidAppIDs.FyberSecurityKey);}}
	public static string HyprMXDistributorID {get {return get_string_id(ValidAppIDs.HyprMXDistributorID);}}
	public static string HyprMXPropertyID {get {return get_string_id(ValidAppIDs.HyprMXPropertyID);}}
	public static string InMobiBannerID {get {return get_string_id(ValidAppIDs.InMobiBannerID);}}
	public static string InMobiInterstitialID{get {return get_string_id(ValidAppIDs.InMobiInterstitialID);}}
	public static string InternalCrossPromotionID {get {return get_string_id(ValidAppIDs.InternalCrossPromotionID);}}
	public static string JumptapAdSpotAlias {get {return get_string_id(ValidAppIDs.JumptapAdSpotAlias);}}
	public static string JumptapAlias {get {return get_string_id(ValidAppIDs.JumptapAlias);}} 
	public static string JumptapSiteAlias {get {return get_string_id(ValidAppIDs.JumptapSiteAlias);}}
	public static string KontagentProductionKey {get {return get_string_id(ValidAppIDs.KontagentProductionKey);}}
	public static string KontagentQAKey {get {return get_string_id(ValidAppIDs.KontagentQAKey);}}
	public static string LeanPlumDevelopmentKey {get {return get_string_id(ValidAppIDs.LeanPlumDevelopmentKey);}}
	public static string LeanPlumID {get {return get_string_id(ValidAppIDs.LeanPlumID);}}
	public static string LeanPlumProductionKey {get {return get_string_id(ValidAppIDs.LeanPlumProductionKey);}}

	/// <summary>
	/// Unlike its neighbours this is an instance property, yet it still reads through the static
	/// Instance rather than through this object.
	/// </summary>
	public List<string> MarketplaceSKU {get {return get_string_id_list(ValidAppIDs.MarketplaceSKU);}}
	public static string MarketplaceURL {get {return get_string_id(ValidAppIDs.MarketplaceURL);}}
	public static string MillennialMediaBannerID {get {return get_string_id(ValidAppIDs.MillennialMediaBannerID);}}
	public static string MillennialMediaTrackingID {get {return get_string_id(ValidAppIDs.MillennialMediaTrackingID);}}
	public static string MillennialMediaInterstitialID {get {return get_string_id(ValidAppIDs.MillennialMediaInterstitialID);}}
	public static string MoPubBannerID {get {return get_string_id(ValidAppIDs.MoPubBannerID);}}
	public static string MoPubInterstitialID {get {return get_string_id(ValidAppIDs.MoPubInterstitialID);}}
	public static string MoPubIncentivizedID {get {return get_string_id(ValidAppIDs.MoPubIncentivizedID);}}
	public static string PackageBundleID {get {return get_string_id(ValidAppIDs.PackageBundleID);}}
	public static string PlayhavenID {get {return get_string_id(ValidAppIDs.PlayhavenID);}}
	public static string PlayhavenInterstitial {get {return get_string_id(ValidAppIDs.PlayhavenInterstitial);}}
	public static string PlayhavenSecret {get {return get_string_id(ValidAppIDs.PlayhavenSecret);}}
	public static string PushWooshAppID {get {return get_string_id(ValidAppIDs.PushWooshAppID);}}
	public static string PushWooshProjectID {get {return get_string_id(ValidAppIDs.PushWooshProjectID);}}
	public static string TapjoyID {get {return get_string_id(ValidAppIDs.TapjoyID);}}
	public static string TapjoyPayPerActionID {get {return get_string_id(ValidAppIDs.TapjoyPayPerActionID);}}
	public static string TapjoySecretKey {get {return get_string_id(ValidAppIDs.TapjoySecretKey);}}
	public static string TwitterCallbackUrl {get {return get_string_id(ValidAppIDs.TwitterCallbackUrl);}}
	public static string TwitterConsumerKey {get {return get_string_id(ValidAppIDs.TwitterConsumerKey);}}
	public static string TwitterConsumerSecret {get {return get_string_id(ValidAppIDs.TwitterConsumerSecret);}}
	public static string VungleAppID {get {return get_string_id(ValidAppIDs.VungleAppID);}}
	public static string W3iID {get {return get_string_id(ValidAppIDs.W3iID);}}
	public static string W3iLegacyID {get {return get_string_id(ValidAppIDs.W3iLegacyID);}}
	
	/// <summary>
	/// Returns whether or not the ID enum provided is valid, and has an application ID.
	/// </summary>
	/// <returns><c>true</c>, if id was available, <c>false</c> otherwise.</returns>
	/// <param name="id">Identifier.</param>
	public static bool has_string_id(ValidAppIDs id)
	{
		// Reports only whether an entry with the mapped name exists for the current platform. An
		// entry whose StringID is null still counts as present.
		return AppIDs.Instance.get_app_id_by_enum(id) != null;
	}
	
	/// <summary>
	/// Gets the string identifier.
	/// </summary>
	/// <returns>The string identifier.</returns>
	/// <param name="id">Identifier.</param>
	public static string get_string_id(ValidAppIDs id)
	{
		// Two-step lookup, platform collection first and then the entry; null at either step gives
		// null.
		AppID app_id = AppIDs.Instance.get_app_id_by_enum(id);
		return app_id == null ? null : app_id.StringID;
	}
	
	/// <summary>
	/// Gets the app identifier by its name.
	/// </summary>
	/// <returns>The app identifier.</returns>
	/// <param name="id_name">The App ID to retrieve</param>
	public static string get_string_id(string id_name)
	{
		// Takes the raw stored name, so it can reach entries whose names are not in
		// APP_ID_ENUMS_TO_NAMES. The comparison is exact and case-sensitive.
		AppID app_id = AppIDs.Instance.get_app_id_by_name(id_name);
		return app_id == null ? null : app_id.StringID;
	}
	
	/// <summary>
	/// Returns whether or not the ID enum provided is valid, and has an application ID.
	/// </summary>
	/// <returns><c>true</c>, if id was available, <c>false</c> otherwise.</returns>
	/// <param name="id_name">Identifier name.</param>
	public static bool has_string_id(string id_name)
	{
		// Same presence test as the enum overload, but by raw name, with an exact and
		// case-sensitive match.
		return AppIDs.Instance.get_app_id_by_name(id_name) != null;
	}
	
	/// <summary>
	/// Selects which platform's collection every lookup reads. It is compared to the stored
	/// platform names ignoring case, so "Android" and "android" pick the same pair.
	/// </summary>
	public string PlatformName { get {return m_platform_name;} }
	public string SpreadsheetName { get {return m_spreadsheet_name;} }
	/// <summary>
	/// List counterpart of get_string_id(ValidAppIDs). Returns the entry's StringListID, or null
	/// when the platform or the entry is missing.
	/// </summary>
	public static List<string> get_string_id_list(ValidAppIDs id)
	{
		AppID app_id = AppIDs.Instance.get_app_id_by_enum(id);
		return app_id == null ? null : app_id.StringListID;
	}
	
	/// <summary>
	/// Returns string.Empty, not null, for a value that has no table entry, for example a
	/// ValidAppIDs cast from an out-of-range int.
	/// </summary>
	public static string get_app_id_name_by_enum(ValidAppIDs app_id)
	{
		if (APP_ID_ENUMS_TO_NAMES.ContainsKey(app_id))
		{
			return APP_ID_ENUMS_TO_NAMES[app_id];
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Gives the name each enum value is stored under in the asset. find_id_by_enum indexes this
	/// table directly, so it must hold every member that gets looked up.
	/// </summary>
	private static readonly Dictionary<ValidAppIDs, string> APP_ID_ENUMS_TO_NAMES = new Dictionary<ValidAppIDs, string>()
	{
		{ValidAppIDs.AarkiClientSecurityID, "aarki_client_security_id"},
		{ValidAppIDs.AarkiPlacementID, "aarki_placement_id"},
		{ValidAppIDs.AarkiPostbackSecurityID, "aarki_postback_security_id"},
		{ValidAppIDs.AdMobID, "admob_id"},
		{ValidAppIDs.AdMobMediationID, "admob_mediation_id"},
		{ValidAppIDs.AppleID, "apple_id"},
		{ValidAppIDs.ChartboostID, "chartboost_id"},
		{ValidAppIDs.ChartboostSignature, "chartboost_signature"},
		{ValidAppIDs.FlurryID, "flurry_id"},
		{ValidAppIDs.InternalCrossPromotionID, "internal_cross_promotion_id"},
		{ValidAppIDs.JumptapAdSpotAlias, "jumptap_ad_spot_alias"},
		{ValidAppIDs.JumptapAlias, "jumptap_alias"},
		{ValidAppIDs.JumptapSiteAlias, "jumptap_site_alias"},
		{ValidAppIDs.MarketplaceSKU, "marketplace_sku"},
		{ValidAppIDs.MarketplaceURL, "marketplace_url"},
		{ValidAppIDs.MillennialMediaBannerID, "millennial_media_banner_id"},
		{ValidAppIDs.PackageBundleID, "package_bundle_id"},
		{ValidAppIDs.PlayhavenID, "playhaven_id"},
		{ValidAppIDs.PlayhavenInterstitial, "playhaven_interstitial"},
		{ValidAppIDs.PlayhavenSecret, "playhaven_secret"},
		{ValidAppIDs.TapjoyID, "tapjoy_id"},
		{ValidAppIDs.TapjoyPayPerActionID, "tapjoy_pay_per_action_id"},
		{ValidAppIDs.TapjoySecretKey, "tapjoy_secret_key"},
		{ValidAppIDs.W3iID, "w3i_id"},
		{ValidAppIDs.W3iLegacyID, "w3i_legacy_id"},
		{ValidAppIDs.AndroidKeyName, "android_key_name"},
		{ValidAppIDs.AndroidKeyPassword, "android_key_password"},
		{ValidAppIDs.AndroidKeystorePassword, "android_keystore_password"},
		{ValidAppIDs.AmazonAppID, "amazon_app_id"},
		{ValidAppIDs.AmazonAppKey, "amazon_app_key"},
		{ValidAppIDs.FacebookID, "facebook_id"},
		{ValidAppIDs.FacebookURLSuffix, "facebook_url_suffix"},
		{ValidAppIDs.KontagentQAKey, "kontagent_qa_key"},
		{ValidAppIDs.KontagentProductionKey, "kontagent_production_key"},
		{ValidAppIDs.AndroidPublicKey, "android_public_key"},
		{ValidAppIDs.CrittercismID, "crittercism_id"},
		{ValidAppIDs.FacebookSecretKey, "facebook_secret_key"},
		{ValidAppIDs.FacebookCallbackUrl, "facebook_callback_url"},
		{ValidAppIDs.TwitterConsumerKey, "twitter_consumer_key"},
		{ValidAppIDs.TwitterConsumerSecret, "twitter_consumer_secret"},
		{ValidAppIDs.TwitterCallbackUrl, "twitter_callback_url"},
		{ValidAppIDs.FlurryVideoPlacementIDs, "flurry_video_placement_ids"},
		{ValidAppIDs.FlurryVideoMediationPlacement, "flurry_video_mediation_placement"},
		{ValidAppIDs.PushWooshAppID, "pushwoosh_app_id"},
		{ValidAppIDs.PushWooshProjectID, "pushwoosh_project_id"},
		{ValidAppIDs.MillennialMediaTrackingID,"millennial_media_tracking_id"},
		{ValidAppIDs.InMobiBannerID, "inmobi_banner_id"},
		{ValidAppIDs.InMobiInterstitialID, "inmobi_interstitial_id"},
		{ValidAppIDs.MoPubBannerID, "mopub_banner_id"},
		{ValidAppIDs.MoPubInterstitialID, "mopub_interstitial_id"},
		{ValidAppIDs.MoPubIncentivizedID, "mopub_incentivized_id"},
		{ValidAppIDs.MillennialMediaInterstitialID, "millennial_media_interstitial_id"},
		{ValidAppIDs.LeanPlumID, "leanplum_id"},
		{ValidAppIDs.LeanPlumDevelopmentKey, "leanplum_development_key"},
		{ValidAppIDs.LeanPlumProductionKey, "leanplum_production_key"},
		{ValidAppIDs.AppsFlyerDevelopmentKey, "apps_flyer_development_key"},
		{ValidAppIDs.FyberAppID, "fyber_app_id"},
		{ValidAppIDs.FyberSecurityKey, "fyber_security_key"},
		{ValidAppIDs.AppLovinSDKKey, "applovin_sdk_key"},
		{ValidAppIDs.VungleAppID, "vungle_app_id"},
		{ValidAppIDs.HyprMXDistributorID, "hyprmx_distributor_id"},
		{ValidAppIDs.HyprMXPropertyID, "hyprmx_property_id"},
		{ValidAppIDs.AdColonyAppID, "adcolony_app_id"},
		{ValidAppIDs.AdColonyV4VZoneID, "adcolony_v4v_zone_id"},
		{ValidAppIDs.AdMobInterstitialId, "admob_interstitial_id"},
	};
	
	/// <summary>
	/// These names have no entry in APP_ID_ENUMS_TO_NAMES, so only the string overloads can look
	/// them up.
	/// </summary>
	public static readonly List<string> DEPRECATED_APP_ID_NAMES = new List<string>()
	{
		"mopub_id",
		"inmobi_id",
	};

/////////////////////////////////////////////////////////////////////////////////////////
// private methods
/////////////////////////////////////////////////////////////////////////////////////////	
	private AppID get_app_id_by_name(string app_id_name)
	{
		// PlatformName is read on every call, so a change to m_platform_name redirects later
		// lookups without reloading the asset.
		PlatformAppIDCollection id_collection = get_platform_collection(PlatformName);
		return (id_collection == null) ? null : id_collection.find_id_by_name(app_id_name);
	}
	
	private AppID get_app_id_by_enum(ValidAppIDs id)
	{
		PlatformAppIDCollection id_collection = get_platform_collection(PlatformName);
		return (id_collection == null) ? null : id_collection.find_id_by_enum(id);
	}
	
	private PlatformAppIDCollection get_platform_collection(string platform_name)
	{
		// List.Find returns the first match. If two pairs have platform names that differ only in
		// case, the earlier one wins.
		GDataKeyValuePair element = m_platforms_to_app_ids.Find(delegate(GDataKeyValuePair x)
		{
			return x.m_platform_name.Equals(platform_name, StringComparison.OrdinalIgnoreCase);
		});
		// A null element means there is no collection for this platform; both callers turn that
		// into a null AppID.
		return (element == null) ? (null) : (element.m_app_ids);
	}
	
	/// <summary>
	/// Reached from Instance only while s_instance is null, so the sort below runs once for each
	/// successful load.
	/// </summary>
	private static AppIDs load_asset()
	{
		if (s_instance == null)
		{
			s_instance = Resources.Load(ASSET_FILE_NAME) as AppIDs;
			if (s_instance == null)
			{
				return null;
			}
			
			// Sort our app ID collections by name
			foreach (GDataKeyValuePair kvp in s_instance.m_platforms_to_app_ids)
			{
				// Sorts with string.CompareTo, which is culture-sensitive. Lookups still scan the
				// list linearly, so the new order changes which entry is found only when names
				// repeat.
				kvp.m_app_ids.sort_collection_by_name();
			}
		}
		return s_instance;
	}
	
/////////////////////////////////////////////////////////////////////////////////////////
// Add a serializable version of Dictionary<string, PlatformAppIDCollection>
/////////////////////////////////////////////////////////////////////////////////////////	
	[Serializable]
	private class GDataKeyValuePair
	{
		/// <summary>
		/// get_platform_collection compares this to PlatformName, ignoring case.
		/// </summary>
		[SerializeField]
		public string m_platform_name;

		/// <summary>
		/// Initialized inline so a pair built in code starts with an empty collection rather than
		/// null.
		/// </summary>
		[SerializeField]
		public PlatformAppIDCollection m_app_ids = new PlatformAppIDCollection();
		
		public GDataKeyValuePair() {}
		public GDataKeyValuePair(string platform_name) { m_platform_name = platform_name; }
	};
	
	[Serializable]
	private class PlatformAppIDCollection
	{
		/// <summary>
		/// Searched linearly by Name. add_app_id keeps names unique, but entries deserialized from
		/// the asset are not checked for duplicates.
		/// </summary>
		[SerializeField]
		private List<AppID> m_gdata_app_ids = new List<AppID>();
		public PlatformAppIDCollection() {}
		
		/// <summary>
		/// The duplicate test is an exact Name match, so two names that differ only in case are
		/// both kept.
		/// </summary>
		public void add_app_id(AppID id)
		{
			// fail quietly; no dupes
			if (find_id_by_name(id.Name) == null)
				m_gdata_app_ids.Add(id);
		}
		
		public AppID find_id_by_name(string name)
		{
			// Exact, case-sensitive comparison that returns the first match or null.
			return m_gdata_app_ids.Find(x => x.Name == name);
		}
		
		// Defining this separately from the dictionary makes it easier
		// to change the data if needed in the future.
		public AppID find_id_by_enum(ValidAppIDs app_id)
		{
			// The dictionary indexer throws KeyNotFoundException for a value missing from
			// APP_ID_ENUMS_TO_NAMES instead of returning null.
			return find_id_by_name(APP_ID_ENUMS_TO_NAMES[app_id]);
		}
		
		public void sort_collection_by_name()
		{
			// Ordinal-looking names sort as expected: admob_id, aarki_placement_id and facebook_id
			// end up as aarki_placement_id, admob_id, facebook_id.
			m_gdata_app_ids.Sort((AppID x, AppID y) => { return x.Name.CompareTo(y.Name); });
		}
	};

	/// <summary>
	/// Holds one pair per platform; get_platform_collection picks the first pair whose name matches
	/// PlatformName.
	/// </summary>
	[SerializeField]
	private List<GDataKeyValuePair> m_platforms_to_app_ids = new List<GDataKeyValuePair>();

	[SerializeField]
	private string m_spreadsheet_name = string.Empty;
	
	/// <summary>
	/// Read through PlatformName on every lookup to choose the active platform's pair.
	/// </summary>
	[SerializeField]
	private string m_platform_name = string.Empty;
};
