// Stand-in for the Google Play billing plug-in's purchase record (the fields the game reads).
public class GooglePurchase
{
	public string orderId { get; set; }

	public string originalJson { get; set; }

	public string packageName { get; set; }

	public string productId { get; set; }

	public long purchaseTime { get; set; }

	public string purchaseToken { get; set; }
}
