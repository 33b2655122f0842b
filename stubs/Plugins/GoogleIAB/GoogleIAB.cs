// Stand-in for the Google Play billing plug-in (GoogleIAB) and the store behind it. The host or a
// test gives the store its products (set_product). A purchase answers unpaid (it fails) unless a
// test's own call set_purchases_paid(true) was made in this run of the app. Owned (unconsumed)
// purchases are kept in memory for the run of the process, so only a paid purchase puts one there.
using System;
using System.Collections.Generic;
using System.Linq;

public static class GoogleIAB
{
	private static readonly Dictionary<string, GoogleSkuInfo> s_products = new Dictionary<string, GoogleSkuInfo>();
	private static bool s_set_up;
	private static bool s_paid;
	private static List<GooglePurchase> s_owned;

	private static List<GooglePurchase> Owned { get { return s_owned ?? (s_owned = new List<GooglePurchase>()); } }

	public static void set_product(string product_id, string price, long price_amount_micros, string currency_code)
	{
		s_products[product_id] = new GoogleSkuInfo { productId = product_id, price = price, priceAmountMicros = price_amount_micros, priceCurrencyCode = currency_code };
	}

	public static void set_purchases_paid(bool paid)
	{
		s_paid = paid;
	}

	public static void init(string public_key)
	{
		GoogleIABManager.start_session();
		s_paid = false;
		s_set_up = !string.IsNullOrEmpty(public_key);
		if (s_set_up)
			GoogleIABManager.billing_supported();
		else
			GoogleIABManager.billing_not_supported("Billing service unavailable: no public key");
	}

	public static void queryInventory(string[] skus)
	{
		if (!s_set_up)
		{
			GoogleIABManager.query_inventory_failed("IAB helper is not set up");
			return;
		}
		List<GoogleSkuInfo> found = (skus ?? new string[0]).Where(s_products.ContainsKey).Select(sku => s_products[sku]).ToList();
		GoogleIABManager.query_inventory_succeeded(new List<GooglePurchase>(Owned), found);
	}

	public static void purchaseProduct(string sku)
	{
		string error = !s_set_up ? "IAB helper is not set up"
			: !s_products.ContainsKey(sku) ? "Item unavailable: " + sku
			: Owned.Exists(x => x.productId == sku) ? "Item already owned: " + sku
			: !s_paid ? "Payment declined: " + sku + " was not paid" : null;
		if (error != null)
		{
			GoogleIABManager.purchase_failed(error);
			return;
		}

		GooglePurchase purchase = make_purchase(sku);
		Owned.Add(purchase);
		GoogleIABManager.purchase_succeeded(purchase);
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase = s_set_up ? Owned.Find(x => x.productId == sku) : null;
		if (purchase == null)
		{
			GoogleIABManager.consume_failed("Item not owned: " + sku);
			return;
		}
		Owned.Remove(purchase);
		GoogleIABManager.consume_succeeded(purchase);
	}

	private static GooglePurchase make_purchase(string sku)
	{
		string order_id = "GPA." + Guid.NewGuid().ToString("N");
		string token = "token." + order_id + "." + sku;
		long time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		return new GooglePurchase
		{
			productId = sku, orderId = order_id, purchaseToken = token, purchaseTime = time, packageName = string.Empty,
			originalJson = "{\"orderId\":\"" + order_id + "\",\"productId\":\"" + sku + "\",\"purchaseTime\":" + time + ",\"purchaseToken\":\"" + token + "\"}"
		};
	}
}
