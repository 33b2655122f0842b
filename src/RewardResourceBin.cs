using System;

/// <summary>
/// A loot's fixed payment when it falls into the bin.
/// </summary>
[Serializable]
public class RewardResourceBin : RewardResource
{
	public RewardResourceBin()
	{
	}

	public RewardResourceBin(PlayerResourceType resource_type, int amount) : base(resource_type, amount, PlayerResourceSource.Bin)
	{
	}

	public RewardResourceBin(string save_key) : base(save_key)
	{
	}

	public override PlayerResourceSource Source
	{
		get { return PlayerResourceSource.Bin; }
		set { }
	}

	public override RewardType RewardType
	{
		get { return RewardType.ResourceBin; }
	}
}
