// This file is defiing preprocessor flags at the top for use elsewhere in this file.
#if (UNITY_IOS && ENABLE_IAP) || (UNITY_ANDROID && ENABLE_IAP) || UNITY_EDITOR
#define OUR_IAP_SUPPORTED
#endif

using System;
using System.Collections.Generic;

#if OUR_IAP_SUPPORTED

/// <summary>
/// This is the Template Interface Design pattern for all IAP Platforms
/// http://en.wikipedia.org/wiki/Template_method_pattern.
/// </summary>
public abstract class IAPPlatformImpl<T> : IIAPPlatform where T : TransactionInfo, new()
{
	public abstract void        init();
	protected abstract void     make_purchase_internal(T info);

	public bool Initialized
	{
		get;
		protected set;
	}

	public ITransactionInfo OngoingTransaction
	{
		get
		{
			return m_active_transaction;
		}
	}

	public bool ReadyForPurchases
	{
		get;
		protected set;
	}

	public event Action on_initialized_event;
	public event Action<IAPOffer> on_purchase_complete_event;
	public event Action<string> on_purchase_failed_event;
	public event Action<string> on_purchase_initiated_event;

	protected T m_active_transaction;

	protected IAPPlatformImpl()
	{
	}

	protected virtual void invoke_initialized_event(bool can_make_purchases)
	{
		Initialized = true;
		ReadyForPurchases = can_make_purchases;

		if (on_initialized_event != null)
			on_initialized_event();
	}
	protected virtual void invoke_purchase_complete_event(IAPOffer offer)
	{
		if (on_purchase_complete_event != null)
			on_purchase_complete_event(offer);

		if (m_active_transaction != null)
		{
			m_active_transaction.Status = TransactionResult.Successful;
			m_active_transaction = null;
		}
	}
	
	/// <summary>
	/// This function will be called when a purchase is failure or is cancelled.
	/// </summary>
	/// <param name="failed_info"> If there was an m_active_transaction when this function is called, failed_info
	///	will be a pointer to that member. If there was no valid m_active_transaction, then we'll send a handcrafted
	///	TransactionInfo with the status set to failed and the Error member set to the failure reason. </param>
	/// <param name="reason"> This is set when the failure is for some reason other than a cancelled purchase. Cancelled
	/// purchases are detected through their error strings that are returned from native code. </param>
	virtual protected void invoke_purchase_failed_event(TransactionInfo failed_info, string reason)
	{
		if (on_purchase_failed_event != null)
			on_purchase_failed_event(reason);

		if (m_active_transaction != null && m_active_transaction == failed_info)
		{
			m_active_transaction.Status = TransactionResult.Failed;
			m_active_transaction.Error = (reason != string.Empty) ? reason : "Unknown Error";
			m_active_transaction = null;
		}
	}
	/// <summary>
	/// Should be invoked by platform implementations upon receipt of a succesful purchase
	/// initiation: IE, someone has approved the purchase, and the purchase is not yet fullfilled.
	/// </summary>
	protected virtual void invoke_purchase_initiated_event(string sku)
	{
		if (on_purchase_initiated_event != null)
			on_purchase_initiated_event(sku);
	}
	public ITransactionInfo make_purchase(IAPOffer offer, Dictionary<string, string> extra_metrics)
	{
		// create the transaction info
		T info = new T();
		info.Status = TransactionResult.Ongoing;
		info.Offer = offer;
		info.AdditionalMetrics = extra_metrics;

		if (m_active_transaction != null)
		{
			invoke_purchase_failed_event(info, "A transaction was already active; only one transaction can be queued at a time");
			return info;
		}

		if (!ReadyForPurchases)
		{
			invoke_purchase_failed_event(info, "A transaction was queued when purchases were unavailable");
			return info;
		}

		if (!Initialized)
		{			
			invoke_purchase_failed_event(info, "A transaction was queued when the IAPPlatformImpl was not initialized");
			return info;
		}
		
		m_active_transaction = info;
		invoke_purchase_initiated_event(offer.OfferID);
		make_purchase_internal(info);
		return info;
	}
	
	public virtual void restore_transactions()
	{
		return;
	}

	protected void validate_receipt(string receipt, string sku, TransactionInfo transaction_info, IAPReceiptValidator.Platforms platform)
	{
		IAPReceiptValidator validator = new IAPReceiptValidator { Receipt = receipt, SKU = sku, TransactionInfo = transaction_info, Platform = platform };
		validator.CallFinished = validation_action_completed;
		validator.invoke_api_action();
	}

	protected void validation_action_completed(object obj)
	{
		IAPReceiptValidator  validator = obj as IAPReceiptValidator;

		Dictionary<string, string> metrics = new Dictionary<string, string>
		{
			{ "Price", 			validator.TransactionInfo.Offer.PriceInLocalCurrency.ToString() },
			{ "CurrencyCode", 	validator.TransactionInfo.Offer.CurrencyCode },
			{ "USDPrice",		validator.TransactionInfo.Offer.USDPrice },
			{ "Valid", 		 	validator.Valid.ToString() },
			{ "ReturnCode", 	validator.ServerCode.ToString() },
			{ "Offer",			validator.TransactionInfo.Offer.Name }
		};

		// Collect information about the transaction so we can monitor the logs and see what products we are buying
		if (validator.TransactionInfo.AdditionalMetrics != null)
		{
			foreach (var var in validator.TransactionInfo.AdditionalMetrics)
			{
				if (!metrics.ContainsKey(var.Key))
				{
					metrics.Add(var.Key, var.Value);
				}
			}
		}

		Metrics.track_event(new MetricEventData("PurchaseCompleted", "Monetization", "IAP", metrics));

		if (validator.Valid == true)
		{
			// AppsFlyer
			AppsFlyer.track_purchase(validator.TransactionInfo.Offer.USDPrice);
		}
		else
		{
			Dictionary<string, object> attributes = new Dictionary<string, object>
			{
				{ "Cheater", validator.ServerCode.ToString() }
			};
			ABTestManager.Instance.set_user_attributes(attributes);
		}
	}
}

#endif
