using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the scene's store offers, creates and inits the store platform, and pays the offers of
/// the purchases it makes when they complete.
/// </summary>
public class IAPManager : MonoBehaviourSingleton<IAPManager>
{
	private const string MADE_PURCHASE_EVER_SAVE_KEY = "IAPManager::MadePurchaseEver";

	[SerializeField]
	private List<IAPOffer> m_offers = new List<IAPOffer>();

	private bool m_made_purchase_ever;

	private ITransactionInfo m_transaction;

	public bool MadePurchaseEver { get { return m_made_purchase_ever; } }

	public List<IAPOffer> Offers { get { return m_offers; } }

	public IIAPPlatform Platform { get; private set; }

	private void Awake()
	{
		MonoBehaviourSingleton<IAPManager>.Instance = this;
	}

	public string[] get_all_offer_ids()
	{
		return m_offers.Select(x => x.OfferID).ToArray();
	}

	public IAPOffer get_offer_by_name(string name)
	{
		return m_offers.Find(x => x.Name == name);
	}

	public IAPOffer get_offer_by_offer_id(string offer_id)
	{
		return m_offers.Find(x => x.OfferID == offer_id);
	}

	public void load()
	{
		m_made_purchase_ever = SaveSystem.get_bool(MADE_PURCHASE_EVER_SAVE_KEY);
	}

	public void on_setup()
	{
#if UNITY_ANDROID && ENABLE_IAP
		Platform = new IAPPlatformGoogle();
		Platform.on_purchase_complete_event += on_purchase_complete;
		Platform.init();
#endif
	}

	// The platform pays the unconsumed purchases it finds at init itself; this pays only the
	// transaction started here.
	private void on_purchase_complete(IAPOffer offer)
	{
		if (m_transaction != null && Platform.OngoingTransaction == m_transaction)
		{
			m_transaction = null;
			offer.unlock();
		}
		set_made_purchase_ever_true_receiver();
	}

	/// <summary>
	/// Starts a purchase of the offer; a refusal or failure comes through the platform's
	/// on_purchase_failed_event.
	/// </summary>
	public ITransactionInfo purchase(IAPOffer offer)
	{
		ITransactionInfo info = Platform.make_purchase(offer, null);
		// A refused purchase (e.g. while another is active) is not the platform's ongoing one.
		if (Platform.OngoingTransaction == info)
			m_transaction = info;
		return info;
	}

	public void save()
	{
		SaveSystem.set_bool(MADE_PURCHASE_EVER_SAVE_KEY, m_made_purchase_ever);
	}

	public void set_made_purchase_ever_true_receiver()
	{
		m_made_purchase_ever = true;
	}
}
