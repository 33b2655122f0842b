// Stand-in for the Google Play billing plug-in's event manager. The store (GoogleIAB) posts each
// answer here and it is raised on a later frame, as a device's answers arrive. The manager object
// lives for one run of the app: when it is destroyed, the listeners of that run are dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIABManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	private static GoogleIABManager s_instance;

	private readonly Queue<Action> m_answers = new Queue<Action>();

	// Starts a new run of the plug-in: a fresh manager object with no answers pending.
	internal static void start_session()
	{
		if (s_instance == null)
			s_instance = new GameObject("GoogleIABManager").AddComponent<GoogleIABManager>();
		s_instance.m_answers.Clear();
	}

	private static void post(Action answer)
	{
		s_instance.m_answers.Enqueue(answer);
	}

	internal static void billing_supported() { post(() => billingSupportedEvent?.Invoke()); }
	internal static void billing_not_supported(string error) { post(() => billingNotSupportedEvent?.Invoke(error)); }
	internal static void query_inventory_succeeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { post(() => queryInventorySucceededEvent?.Invoke(purchases, skus)); }
	internal static void query_inventory_failed(string error) { post(() => queryInventoryFailedEvent?.Invoke(error)); }
	internal static void purchase_succeeded(GooglePurchase purchase) { post(() => purchaseSucceededEvent?.Invoke(purchase)); }
	internal static void purchase_failed(string error) { post(() => purchaseFailedEvent?.Invoke(error)); }
	internal static void consume_succeeded(GooglePurchase purchase) { post(() => consumePurchaseSucceededEvent?.Invoke(purchase)); }
	internal static void consume_failed(string error) { post(() => consumePurchaseFailedEvent?.Invoke(error)); }

	private void Update()
	{
		// Answers posted while these run wait for the next frame.
		for (int count = m_answers.Count; count > 0; count--)
			m_answers.Dequeue()();
	}

	private void OnDestroy()
	{
		if (s_instance != this)
			return;
		s_instance = null;
		billingSupportedEvent = null;
		billingNotSupportedEvent = null;
		queryInventorySucceededEvent = null;
		queryInventoryFailedEvent = null;
		purchaseSucceededEvent = null;
		purchaseFailedEvent = null;
		consumePurchaseSucceededEvent = null;
		consumePurchaseFailedEvent = null;
	}
}
