using System.Collections.Generic;

/// <summary>
/// One purchase as the platform tracks it, from make_purchase until it succeeds or fails.
/// </summary>
public class TransactionInfo : ITransactionInfo
{
	public Dictionary<string, string> AdditionalMetrics { get; set; }

	public string Error { get; set; }

	public IAPOffer Offer { get; set; }

	public TransactionResult Status { get; set; }
}
