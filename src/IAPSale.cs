/*
 * Base component for a sale that switches named in-app offers on and off when it starts and ends.
 * activate turns off the offers in one serialized list, turns on those in the other and then runs
 * the subclass hook; deactivate flips both lists back and runs the teardown hook. Both paths first
 * resolve the names through IAPManager.Instance and change nothing, hooks included, when a name
 * fails to resolve or an offer is in both lists. Subclasses supply should_activate and the two
 * hooks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class IAPSale : MonoBehaviour, IIAPSale {
	[SerializeField]
	private string m_sale_name;
	
	[SerializeField]
	private List<string> m_sales_to_disable = new List<string>();
	
	[SerializeField]
	private List<string> m_sales_to_enable = new List<string>();
	
	public void activate() {
		List<IAPOffer> offers_to_disable = null;
		List<IAPOffer> offers_to_enable  = null;
		
		//- CONVERT SALE NAMES TO OFFERS
		if (this.names_to_offers(out offers_to_disable, out offers_to_enable)) {
			//- DISABLE REQUESTED OFFERS
			foreach (var offer in offers_to_disable) {
				offer.OfferEnabled = false;
			}

			//- ENABLE REQUESTED OFFERS
			foreach (var offer in offers_to_enable) {
				offer.OfferEnabled = true;
			}
			
			this.activate_internal();
		}
	}

	protected abstract void activate_internal();
	
    public void deactivate() {
		List<IAPOffer> offers_to_disable = null;
		List<IAPOffer> offers_to_enable  = null;
		
		//- CONVERT SALE NAMES TO OFFERS
		if (this.names_to_offers(out offers_to_disable, out offers_to_enable)) {
			//- RE-ENABLE OFFERS THE SALE DISABLED
			foreach (var offer in offers_to_disable) {
				// Offers the sale disabled are forced back on, whatever their state was before
				// activate ran.
				offer.OfferEnabled = true;
			}

			//- DISABLE OFFERS THE SALE ENABLED
			foreach (var offer in offers_to_enable) {
				offer.OfferEnabled = false;
			}
			
			this.deactivate_internal();
		}
    }

	protected abstract void deactivate_internal();
	
	public abstract bool should_activate();

	/// <summary>
	/// A single name the manager cannot resolve (lookup returns null) or any overlap returns false
	/// with both outputs null. Empty lists pass, so a sale that names no offers still reaches its
	/// hooks.
	/// </summary>
	private bool names_to_offers(out List<IAPOffer> offers_to_disable, out List<IAPOffer> offers_to_enable) {
		offers_to_enable  = null;
		offers_to_disable = null;
		
		List<IAPOffer> disable = this.m_sales_to_disable.Select(x => IAPManager.Instance.get_offer_by_name(x)).ToList();
		
		if (disable.Contains(null)) {
			return false;
		}
		
		List<IAPOffer> enable = this.m_sales_to_enable.Select(x => IAPManager.Instance.get_offer_by_name(x)).ToList();
		
		if (enable.Contains(null)) {
			return false;
		}
		
		var intersect = disable.Intersect(enable);
		
		if (intersect.Count() > 0) {
			return false;
		}
		
		offers_to_disable = disable;
		offers_to_enable  = enable;
		return true;
	}
	
	public string SaleName {
		get { return this.m_sale_name; }
	}
}
