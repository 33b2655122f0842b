// This file is defining preprocessor flags at the top for use elsewhere in this file.
#if UNITY_ANDROID && ENABLE_IAP
#define OUR_GOOGLE_ANDROID_IAP
#endif

using System;
using System.Collections.Generic;

#if OUR_GOOGLE_ANDROID_IAP

public class IAPPlatformGoogle : IAPPlatformImpl<TransactionInfoGoogle>
{
	private const   string		BUNDLE_ID			= "bundle_id";
	private const   double		MICROS_CONVERSION_FACTOR = 1000000;
	private const   string		PURCHASE_TOKEN		= "purchase_token";

	// Has the function QueryInventory() been called and returned successfully?
	private         bool							m_has_query_inventory_succeeded = false;

	// The queue of google purchases that have yet to be consumed
	private         List<TransactionInfoGoogle>		m_unconsumed_pending_transactions = new List<TransactionInfoGoogle>();

	// Store off the list of GoogleSkuInfo so we can use the productId to find the matching priceAmountMicros
	// and the priceCurrencyCode. We also need this to find the matching sku information for transactions.
	private         List<GoogleSkuInfo>			m_skus;

	private void add_receipt_metrics_to_active_transaction(GooglePurchase purchase)
	{
		if (m_active_transaction != null)
		{
			Dictionary<string, string> metrics = new Dictionary<string, string>
			{
				{ "OrderID", purchase.orderId },
				{ "PackageName", purchase.packageName },
				{ "ProductID", purchase.productId },
				{ "PurchaseTime", purchase.purchaseTime.ToString() }
			};

			if (m_active_transaction.AdditionalMetrics == null)
				m_active_transaction.AdditionalMetrics = metrics;
			else
			{
				foreach (var item in metrics)
				{
					m_active_transaction.AdditionalMetrics[item.Key] = item.Value;
				}
			}
		}
	}

	// billing_not_supported_event is called if in-app billing is not supported on the device.
	private void billing_not_supported_event(string reason)
	{
		invoke_initialized_event(false);
	}

	/// <summary>
	///		This is the initialization function that is called during Google initialization when IAP is supported
	///		on the Android device.
	/// </summary>
	private void billing_supported_event()
	{
		GoogleIAB.queryInventory(IAPManager.Instance.get_all_offer_ids());
	}

	// consume_failed_event is called after a call to consume a purchase failed for some reason.
	private void consume_failed_event(string error)
	{
		Dictionary<string, object> properties = new Dictionary<string, object>
		{
			{ "Function", 	"consume_failed_event" },
			{ "Event",		"ConsumeFailed" },
			{ "Platform",	"Google" },
			{ "Error",		error }
		};

		Metrics.track_event(new MetricEventData("Debug", "CyleBex", "IAP", new Dictionary<string, string> { { "Value", properties.to_json() } }));

		if (m_active_transaction != null)
		{
			invoke_purchase_failed_event(m_active_transaction, error);

			// The failed transaction was removed from the head of the m_unconsumed_pending_transactions queue,
			// so process_unconsumed_purchases() moves on to the next one.
			process_unconsumed_purchases();
		}
	}

	// consume_succceeded_event is called when a call to Google to IabHelper::ConsumeProductAsync(sku) completes successfully.
	private void consume_succeeded_event(GooglePurchase purchase)
	{
		Dictionary<string, object> properties = new Dictionary<string, object>
		{
			{ "Function", 	"consume_succeeded_event" },
			{ "Event",		"ConsumeSucceeded" },
			{ "Platform",	"Google" }
		};

		Metrics.track_event(new MetricEventData("Debug", "CyleBex", "IAP", new Dictionary<string, string> { { "Value", properties.to_json() } }));

		if (m_active_transaction != null)
		{
			invoke_purchase_complete_event(m_active_transaction.Offer);

			// We consumed this m_active_transaction and it was processed for entitlements
			// and added into the m_unconsumed_pending_transactions queue. We need to remove
			// this transaction in the queue so that process_unconsumed_purchases() operates on
			// the right queue.
			process_unconsumed_purchases();
		}
	}

	// init starts Google IAB with the Android public key. Once initialized Google will call to the native code on the
	// device to check for previous purchases and restore them and returns billing_supported_event in that case.
	public override void init()
	{
		// Setup monitoring the appropriate Google IAP events so that
		// they can provide us information about our interactions.
		GoogleIABManager.billingSupportedEvent += billing_supported_event;
		GoogleIABManager.billingNotSupportedEvent += billing_not_supported_event;
		GoogleIABManager.queryInventorySucceededEvent += query_inventory_succeeded_event;
		GoogleIABManager.queryInventoryFailedEvent += query_inventory_failed_event;
		GoogleIABManager.purchaseSucceededEvent += purchase_succeeded_event;
		GoogleIABManager.purchaseFailedEvent += purchase_failed_event;
		GoogleIABManager.consumePurchaseSucceededEvent += consume_succeeded_event;
		GoogleIABManager.consumePurchaseFailedEvent += consume_failed_event;

		GoogleIAB.init(AppIDs.get_string_id(ValidAppIDs.AndroidPublicKey));
	}

	/// <summary>
	///		This function overrides the function in base so we can continue processing of the items still in the
	///		m_unconsumed_pending_transaction queue if there are any remaining.
	/// </summary>
	protected override void invoke_purchase_complete_event(IAPOffer offer)
	{
		// Because we are entitled to the product in the transaction at the head of the m_unconsumed_pending_transaction queue,
		// that item is no longer needed so remove it from the queue.
		if (m_unconsumed_pending_transactions.Count > 0 && m_unconsumed_pending_transactions[0] == m_active_transaction)
		{
			m_unconsumed_pending_transactions[0].Offer.unlock();
			m_unconsumed_pending_transactions.RemoveAt(0);
		}

		// The item that we were unable to retreive entitlement on before (I.E., it still remains in the unconsumed queue because
		// we still need to access the product)... should be at the top of the queue right now. This will start item at top of
		// the unconsumed transactions queue to process.
		base.invoke_purchase_complete_event(offer);
	}

	/// <summary>
	///		Removes the active transaction from the head of the m_unconsumed_pending_transactions queue, if it is
	///		there, before passing the failure on to the base function.
	/// </summary>
	/// <param name="failed_info"> The active transaction. </param>
	/// <param name="reason"> The reason for the failure. </param>
	protected override void invoke_purchase_failed_event(TransactionInfo failed_info, string reason)
	{
		// If we are currently processing a queued purchase for which we do not have entitlement for, but we have received
		// a failure event, we must abandon this purchase and move to the next purchase. Remove it the head of the queue now.
		if (m_unconsumed_pending_transactions.Count > 0 && m_unconsumed_pending_transactions[0] == m_active_transaction)
		{
			m_unconsumed_pending_transactions.RemoveAt(0);
		}

		base.invoke_purchase_failed_event(failed_info, reason);
	}

	// This is an inherited function from our base class (IAPPlatformImpl) and is called in make_purchase() when
	// make_purchase() is called from the outside world.
	protected override void make_purchase_internal(TransactionInfoGoogle info)
	{
		// Find the matching sku information
		info.SKUInfo = m_skus.Find(item => item.productId == info.Offer.OfferID);

		GoogleIAB.purchaseProduct(info.Offer.OfferID);
	}

	/// <summary>
	///		process_unconsumed_purchases is a recursive function that will consume all products that we currently do not have
	///		entitlements for that have been accessed through outside calls to make_purchase(). Because we get an event once for
	///		every item consumed, we call this function multiple times from the success and fail functions and it will pull
	///		the head of the m_unconsumed_pending_transaction queue and call consumeProduct() on that sku only. Then when the
	///		sucess or fail event occurs, we process the next item in the queue and so on...until the queue is empty.
	///		
	///		Consuming these purchases allows us to compare transaction ids that Google has on record as "consumed" with the
	///		transactions that are currently stored locally in our current data model file for entitlements. If Google says that
	///		the transaction is not consumed yet but our local storage says we have entitlement then we will consume the item.
	///		This will continuously occur until Google and our local storage match that the item as been consumed.
	/// </summary>
	private void process_unconsumed_purchases()
	{
		// Google only supports one purchases being made at a time. If we have an active transaction that is still being
		// processed we must return and wait for the current transaction to complete before we post the next transaction
		// in the queue.
		if (m_active_transaction == null)
		{
			// We are ok to process the queue because we have basically fullfilled all these purchases and we can
			// all consumeProduct() for these purchases.
			if (m_unconsumed_pending_transactions.Count > 0)
			{
				m_active_transaction = m_unconsumed_pending_transactions[0];
				GoogleIAB.consumeProduct(m_unconsumed_pending_transactions[0].Offer.OfferID);
	
				Dictionary<string, object> properties = new Dictionary<string, object>
				{
					{ "Function", 	"process_unconsumed_purchases" },
					{ "Event",		"ConsumeProductCalled" },
					{ "Platform",	"Google" }
				};
	
				Metrics.track_event(new MetricEventData("Debug", "CyleBex", "IAP", new Dictionary<string, string> { { "Value", properties.to_json() } }));
			}
			// We are done processing the queue, so we can trust that the queue is clear and that's when we set our flag state
			// to tell everyone we are finished here.
			else
				ReadyForPurchases = m_has_query_inventory_succeeded;
		}
	}

	private void purchase_failed_event(string error)
	{
		invoke_purchase_failed_event(m_active_transaction, error);
	}

	/// <summary>
	///		This function is called when google asynchronous IAP returns an event that a purchase completed successfully.
	///		When this event occurs, the purchase is not eligable for additional purchases until it is first consumed.
	///		So we will begin the process of consuming the purchase and in the process we also grant entitlement.
	/// </summary>
	private void purchase_succeeded_event(GooglePurchase purchase)
	{
		IAPOffer offer = IAPManager.Instance.get_offer_by_offer_id(purchase.productId);

		if (offer != null)
		{
			validate_purchase(purchase);

			if (offer.has_entitlements())
			{
				// Alert all listeners this purchase was successful.
				invoke_purchase_complete_event(offer);
			}
			else
			{
				GoogleIAB.consumeProduct(purchase.productId);
	
				Dictionary<string, object> properties = new Dictionary<string, object>
				{
					{ "Function", 	"purchase_succeeded_event" },
					{ "Event",		"ConsumeProductCalled" },
					{ "Platform",	"Google" }
				};
	
				Metrics.track_event(new MetricEventData("Debug", "CyleBex", "IAP", new Dictionary<string, string> { { "Value", properties.to_json() } }));
			}
		}
		else
		{
			string error = "IAPPlatformGoogle: Received a purchase_succeeded_event for " + purchase.productId + " but it did not exist!";
			invoke_purchase_failed_event(m_active_transaction, error);
		}
	}

	// query_inventory_failed_event() is called if the call to Google to QueryInventory() fails for some reason.
	private void query_inventory_failed_event(string reason)
	{
		invoke_initialized_event(false);
	}

	/// <summary>
	///		This function finds the matching IAPOffer using purchases.productId as a key. When it is found, it will find
	///		the matching SKU Information from queryInventory() using productId as the key and store that off to
	///		add as the additional information when a transaction is complete.
	///		
	///		This works very much like apple if Google does not have the transaction-id stored as consumed but our device
	///		does, we know we still have entitlement.
	/// </summary>
	private void query_inventory_succeeded_event(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		m_skus = skus;
		
		foreach (GoogleSkuInfo item in skus)
		{
			IAPOffer offer = IAPManager.Instance.get_offer_by_offer_id(item.productId);

			if (offer != null)
			{
				offer.Price = item.price;
				offer.PriceInLocalCurrency = item.priceAmountMicros / MICROS_CONVERSION_FACTOR;
				offer.CurrencyCode = item.priceCurrencyCode;
			}
		}

		// Find all the purchase transactions that Google does not know about
		bool unlocked = false;
		foreach (GooglePurchase google_purchase in purchases)
		{
			IAPOffer offer = IAPManager.Instance.get_offer_by_offer_id(google_purchase.productId);
			
			if (offer != null)
			{
				if (offer.has_entitlements())
				{
					offer.unlock_entitlements();
					unlocked = true;
				}
				else
				{
					GoogleSkuInfo matching_sku = m_skus.Find(sku => sku.productId == offer.OfferID);
					if (matching_sku != null)
					{
						TransactionInfoGoogle info = new TransactionInfoGoogle()
						{
							Status			    = TransactionResult.Ongoing,
							Offer			    = offer,
							AdditionalMetrics	= null,
							SKUInfo			    = matching_sku
						};

						m_unconsumed_pending_transactions.Add(info);
					}
					else
					{
						Dictionary<string, object> properties = new Dictionary<string, object>
						{
							{ "Function", 	"query_inventory_succeeded_event" },
							{ "Event",		"NoMatchingGoogleSkuInfo" },
							{ "Platform",	"Google" },
							{ "GooglePurchase", google_purchase.originalJson }
						};

						Metrics.track_event(new MetricEventData("Debug", "CyleBex", "IAP", new Dictionary<string, string> { { "Value", properties.to_json() } }));
					}
				}
			}
			else
			{
				Dictionary<string, object> properties = new Dictionary<string, object>
				{
					{ "Function", 	"query_inventory_succeeded_event" },
					{ "Event",		"NoMatchingIAPOffer" },
					{ "Platform",	"Google" },
					{ "GooglePurchase", google_purchase.originalJson }
				};

				Metrics.track_event(new MetricEventData("Debug", "CyleBex", "IAP", new Dictionary<string, string> { { "Value", properties.to_json() } }));
			}
		}
		
		if (unlocked)
		{
			IAPManager.Instance.SendMessage("set_made_purchase_ever_true_receiver");
		}

		if (m_unconsumed_pending_transactions.Count > 0)
		{
			Dictionary<string, object> properties = new Dictionary<string, object>
			{
				{ "Function", 	"query_inventory_succeeded_event" },
				{ "Event",		"HasUnconsumedPurchases" },
				{ "Platform",	"Google" },
				{ "Count",		m_unconsumed_pending_transactions.Count }
			};
			Metrics.track_event(new MetricEventData("Debug", "CyleBex", "IAP", new Dictionary<string, string> { { "Value", properties.to_json() } }));

			// At this point, IAP has initialized but not all transactions are completed. So we are initialized, but we are not
			// ready for purchases until the entire queue is processed. The calls to process_unconsumed_purchases() below are
			// the end of the chain of calls that will begin consuming these transactions.
			invoke_initialized_event(false);

			process_unconsumed_purchases();
		}
		else
			invoke_initialized_event(true);

		m_has_query_inventory_succeeded = true;
	}
	
	// Builds an encrypted receipt for the purchase and hands it off for validation.
	private void validate_purchase(GooglePurchase purchase)
	{
		double  price;

		// Convert the price in USD to micros
		if (!Double.TryParse(m_active_transaction.Offer.USDPrice, out price))
			price = 0.0;

		long priceInMicros;
		try
		{
			priceInMicros = Convert.ToInt64(price) * Convert.ToInt64(MICROS_CONVERSION_FACTOR);
		}
		catch (Exception)
		{
			priceInMicros = 0;
		}

		// Create the overlap of bundle_id and purchase_token
		string receipt = "{\"" + BUNDLE_ID + "\":\"" + AppIDs.PackageBundleID + "\"" +
						 ",\"" + PURCHASE_TOKEN + "\":\"" + purchase.purchaseToken + "\"}";

		add_receipt_metrics_to_active_transaction(purchase);
		receipt = CryptoUtilities.gc_rc4_encrypt(purchase.productId, receipt);
		validate_receipt(receipt, purchase.productId, m_active_transaction, IAPReceiptValidator.Platforms.Google);
	}
}

#endif
