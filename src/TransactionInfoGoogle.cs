/// <summary>
/// A Google Play transaction: also keeps the store's sku information of its offer.
/// </summary>
public class TransactionInfoGoogle : TransactionInfo
{
	public GoogleSkuInfo SKUInfo { get; set; }
}
