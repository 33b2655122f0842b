using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A store offer of the scene: its store id, name, USD price and contents. The price fields in the
/// player's currency come from the store's inventory. An offer with entitlements is non-consumable:
/// the store keeps it owned, and it is restored (paid once per save) when found at init.
/// </summary>
[Serializable]
public class IAPOffer
{
	[Serializable]
	public class Content
	{
		[SerializeField]
		private PlayerResourceType m_type;

		[SerializeField]
		private int m_amount;

		public PlayerResourceType Type { get { return m_type; } }

		public int Amount { get { return m_amount; } }
	}

	private const string ENTITLED_SAVE_KEY = "IAPOffer::Entitled::";

	[SerializeField]
	private string m_offer_id;

	[SerializeField]
	private string m_name;

	[SerializeField]
	private string m_usd_price;

	[SerializeField]
	private bool m_offer_enabled = true;

	[SerializeField]
	private bool m_entitlement;

	[SerializeField]
	private List<Content> m_contents = new List<Content>();

	public string CurrencyCode { get; set; }

	public string Name { get { return m_name; } }

	public bool OfferEnabled { get { return m_offer_enabled; } set { m_offer_enabled = value; } }

	public string OfferID { get { return m_offer_id; } }

	public string Price { get; set; }

	public double PriceInLocalCurrency { get; set; }

	public string USDPrice { get { return m_usd_price; } }

	public bool has_entitlements()
	{
		return m_entitlement;
	}

	/// <summary>
	/// Pays the offer's contents; an entitlement is also marked as held in the save.
	/// </summary>
	public void unlock()
	{
		foreach (Content content in m_contents)
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(content.Type, content.Amount, PlayerResourceSource.IAP);

		if (m_entitlement)
			SaveSystem.set_bool(ENTITLED_SAVE_KEY + m_offer_id, true);
	}

	/// <summary>
	/// Restores an owned entitlement the save does not hold yet (e.g. a new install).
	/// </summary>
	public void unlock_entitlements()
	{
		if (m_entitlement && !SaveSystem.get_bool(ENTITLED_SAVE_KEY + m_offer_id))
			unlock();
	}
}
