// Stand-in for the Google Play billing plug-in (GoogleIAB) and the store behind it. The host or a
// test gives the store its products (set_product). A purchase answers unpaid (it fails) unless a
// test's own call set_purchases_paid(true) was made in this run of the app. Owned (unconsumed)
// purchases are the account's: kept in a file beside the app's data, so they outlive a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class GoogleIAB
{
	private static readonly Dictionary<string, GoogleSkuInfo> s_products = new Dictionary<string, GoogleSkuInfo>();
	private static bool s_set_up;
	private static bool s_paid;

	private static string OwnedPath { get { return Path.Combine(Application.persistentDataPath, "GoogleIAB.owned"); } }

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
		GoogleIABManager.query_inventory_succeeded(read_owned(), found);
	}

	public static void purchaseProduct(string sku)
	{
		List<GooglePurchase> owned = read_owned();
		string error = !s_set_up ? "IAB helper is not set up"
			: !s_products.ContainsKey(sku) ? "Item unavailable: " + sku
			: owned.Exists(x => x.productId == sku) ? "Item already owned: " + sku
			: !s_paid ? "Payment declined: " + sku + " was not paid" : null;
		if (error != null)
		{
			GoogleIABManager.purchase_failed(error);
			return;
		}

		string order_id = "GPA." + Guid.NewGuid().ToString("N");
		owned.Add(make_purchase(sku, order_id, "token." + order_id + "." + sku, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
		write_owned(owned);
		GoogleIABManager.purchase_succeeded(owned[owned.Count - 1]);
	}

	public static void consumeProduct(string sku)
	{
		List<GooglePurchase> owned = read_owned();
		GooglePurchase purchase = s_set_up ? owned.Find(x => x.productId == sku) : null;
		if (purchase == null)
		{
			GoogleIABManager.consume_failed("Item not owned: " + sku);
			return;
		}
		owned.Remove(purchase);
		write_owned(owned);
		GoogleIABManager.consume_succeeded(purchase);
	}

	private static GooglePurchase make_purchase(string sku, string order_id, string token, long time)
	{
		return new GooglePurchase
		{
			productId = sku, orderId = order_id, purchaseToken = token, purchaseTime = time, packageName = string.Empty,
			originalJson = "{\"orderId\":\"" + order_id + "\",\"productId\":\"" + sku + "\",\"purchaseTime\":" + time + ",\"purchaseToken\":\"" + token + "\"}"
		};
	}

	private static List<GooglePurchase> read_owned()
	{
		if (!File.Exists(OwnedPath))
			return new List<GooglePurchase>();
		return File.ReadAllLines(OwnedPath).Select(line => line.Split('\t'))
			.Select(f => make_purchase(f[0], f[1], f[2], long.Parse(f[3]))).ToList();
	}

	private static void write_owned(List<GooglePurchase> owned)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllLines(OwnedPath, owned.Select(x => x.productId + "\t" + x.orderId + "\t" + x.purchaseToken + "\t" + x.purchaseTime));
	}
}
