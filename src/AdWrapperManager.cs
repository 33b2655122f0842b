using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates the ad partners' adapters and starts each with this object's name as its callback
/// handler. Banner, interstitial and incentivized calls go to the first adapter of that kind (in the
/// order created); pause and quit reach every adapter, and quit shuts them down.
/// </summary>
public class AdWrapperManager : MonoBehaviourSingleton<AdWrapperManager>
{
	private List<AdWrapperBase> m_adapters = new List<AdWrapperBase>();

	private void Awake()
	{
		MonoBehaviourSingleton<AdWrapperManager>.Instance = this;
	}

	public void on_setup()
	{
		m_adapters = new List<AdWrapperBase>() { new MoPubAdapter(), new InMobiAdapter(), new UpsightAdapter(), new AppLovinAdapter() };
		foreach (AdWrapperBase adapter in m_adapters)
		{
			adapter.initialize(gameObject.name);
			Debug.Log("AdWrapperManager: initialized " + adapter.get_identity());
		}
	}

	private T get_adapter<T>() where T : class
	{
		return m_adapters.Find(adapter => adapter is T) as T;
	}

	public bool enable_banner(int refresh_frequency_in_sec, AdSystemBannerPosition position, string params_in)
	{
		IBanner banner = get_adapter<IBanner>();
		return banner != null && banner.enable(refresh_frequency_in_sec, position, params_in);
	}

	public void cache_interstitial(string placement_alias) { get_adapter<IInterstitial>()?.cache(placement_alias); }
	public void show_interstitial(string placement_alias) { get_adapter<IInterstitial>()?.show(placement_alias); }
	public void cache_incentivized(string placement_alias) { get_adapter<IIncentivized>()?.cache(placement_alias); }

	private void OnApplicationPause(bool paused)
	{
		foreach (AdWrapperBase adapter in m_adapters)
		{
			IInterstitial interstitial = adapter as IInterstitial;
			IIncentivized incentivized = adapter as IIncentivized;
			if (paused)
			{
				interstitial?.on_pause();
				incentivized?.on_pause();
			}
			else
			{
				interstitial?.on_unpause();
				incentivized?.on_unpause();
			}
		}
	}

	private void OnApplicationQuit()
	{
		foreach (AdWrapperBase adapter in m_adapters)
		{
			(adapter as IInterstitial)?.on_quit();
			(adapter as IIncentivized)?.on_quit();
			adapter.shutdown();
		}
	}
}
