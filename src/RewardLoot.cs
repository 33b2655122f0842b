/// <summary>
/// A loot given outside the claw: activating it acquires that loot.
/// </summary>
public class RewardLoot : RewardBase
{
	public RewardLoot(string loot_id, AcquisitionType acquisition_type)
	{
		LootID = loot_id;
		AcquisitionType = acquisition_type;
	}

	/// <summary>
	/// Rebuilds a saved reward from keys under save_key. A missing acquisition type falls back to
	/// MissionReward, and a missing ID falls back to the getter's default.
	/// </summary>
	public RewardLoot(string save_key)
	{
		LootID = SaveSystem.get_string(save_key + "LootID");
		AcquisitionType = SaveSystem.get_enum<AcquisitionType>(save_key + "AcquisitionType", AcquisitionType.MissionReward);
	}

	public string LootID { get; private set; }

	public AcquisitionType AcquisitionType { get; private set; }

	public override RewardType RewardType
	{
		get { return RewardType.Loot; }
	}

	public override void activate()
	{
		// An ID with no matching loot makes activation do nothing.
		LootBase loot = GameHelperPC2.get_loot(LootID);
		if (loot != null)
		{
			loot.on_acquisition(AcquisitionType);
		}
	}

	public override void save(string save_key)
	{
		// The base call stores RewardType, from which the reward is rebuilt as the right kind
		// before these fields are read.
		base.save(save_key);
		SaveSystem.set_string(save_key + "LootID", LootID);
		SaveSystem.set_enum<AcquisitionType>(save_key + "AcquisitionType", AcquisitionType);
	}
}
