// Stand-in for the Google Play billing plug-in's product (sku) information (the fields the game reads).
public class GoogleSkuInfo
{
	public string price { get; set; }

	public long priceAmountMicros { get; set; }

	public string priceCurrencyCode { get; set; }

	public string productId { get; set; }
}
