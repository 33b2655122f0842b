using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// The platform whose purchase events are hooked; compared by reference, so the print handlers
	/// are attached again only when the manager's Platform object changes, and the same platform
	/// never gets them twice from this command.
	/// </summary>
	static IIAPPlatform s_iap_listened_platform;

	/// <summary>
	/// type_amount must hold pairs, a type at each even index and its amount after it: the starter
	/// pack's four values give two contents, premium 200 and primary 2000.
	/// </summary>
	static IAPOffer make_offer(string offer_id, string name, string usd_price, bool enabled, bool entitlement, params object[] type_amount)
	{
		List<IAPOffer.Content> contents = new List<IAPOffer.Content>();
		for (int i = 0; i < type_amount.Length; i += 2)
			contents.Add(set(new IAPOffer.Content(), "m_type", type_amount[i], "m_amount", type_amount[i + 1]));
		return set(new IAPOffer(), "m_offer_id", offer_id, "m_name", name, "m_usd_price", usd_price,
			"m_offer_enabled", enabled, "m_entitlement", entitlement, "m_contents", contents);
	}

	// The store's offers, and the store's inventory (prices in the player's currency) for them.
	static partial void build_iap()
	{
		List<IAPOffer> offers = new List<IAPOffer>
		{
			make_offer("gems_small", "GemsSmall", "0.99", true, false, PlayerResourceType.CurrencyPremium, 100),
			make_offer("gems_large", "GemsLarge", "4.99", true, false, PlayerResourceType.CurrencyPremium, 600),
			make_offer("gems_large_sale", "GemsLargeSale", "2.99", false, false, PlayerResourceType.CurrencyPremium, 600),
			make_offer("coins_pack", "CoinsPack", "1.99", true, false, PlayerResourceType.CurrencyPrimary, 5000),
			make_offer("starter_pack", "StarterPack", "2.99", true, true, PlayerResourceType.CurrencyPremium, 200, PlayerResourceType.CurrencyPrimary, 2000),
		};
		// The amount is the price in micros, the price times 1,000,000: 0,89 € is 890000.
		GoogleIAB.set_product("gems_small", "0,89 €", 890000, "EUR");
		GoogleIAB.set_product("gems_large", "4,49 €", 4490000, "EUR");
		GoogleIAB.set_product("gems_large_sale", "2,69 €", 2690000, "EUR");
		GoogleIAB.set_product("coins_pack", "1,79 €", 1790000, "EUR");
		GoogleIAB.set_product("starter_pack", "2,69 €", 2690000, "EUR");

		make<IAPManager>("IAPManager", null, "m_offers", offers);
	}

	static partial void add_iap_commands(Dictionary<string, Action<string[]>> commands)
	{
		commands["buy"] = args =>
		{
			IAPManager manager = MonoBehaviourSingleton<IAPManager>.Instance;
			// The last word is the offer name, so "buy GemsSmall" looks up GemsSmall; with no
			// argument the last word is "buy" itself, which matches none of the offers here, and
			// the enabled offers are listed.
			IAPOffer offer = manager.get_offer_by_name(args.LastOrDefault());
			if (offer == null)
			{
				Console.WriteLine("offers: " + string.Join(", ", manager.Offers.Where(x => x.OfferEnabled).Select(x => x.Name)));
				return;
			}
			if (s_iap_listened_platform != manager.Platform)
			{
				s_iap_listened_platform = manager.Platform;
				manager.Platform.on_purchase_failed_event += reason => Console.WriteLine("purchase failed: " + reason);
				manager.Platform.on_purchase_complete_event += x => Console.WriteLine("purchase complete: " + x.Name);
			}
			// The printed price is the offer's Price, as opposed to the USD price the state
			// printout shows next to it.
			Console.WriteLine("buying " + offer.Name + " for " + offer.Price);
			manager.purchase(offer);
		};
	}

	static partial void print_iap_state(System.IO.TextWriter w)
	{
		IAPManager manager = MonoBehaviourSingleton<IAPManager>.Instance;
		w.WriteLine("store: " + (manager.Platform.ReadyForPurchases ? "ready" : "not ready") + ", purchased ever: " + manager.MadePurchaseEver);
		foreach (IAPOffer offer in manager.Offers.Where(x => x.OfferEnabled))
			w.WriteLine("  offer " + offer.Name + " " + offer.Price + " (" + offer.USDPrice + " USD)");
	}
}
