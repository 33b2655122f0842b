public static class LoadHelper
{
	/// <summary>
	/// The reward saved under save_key, rebuilt by its saved RewardType; null when none is saved.
	/// </summary>
	public static RewardBase load_reward(string save_key)
	{
		string type_key = RewardBase.get_reward_type_save_key(save_key);
		if (!SaveSystem.has_key(type_key, SaveKeyType.Other))
		{
			return null;
		}
		switch (SaveSystem.get_enum<RewardType>(type_key, RewardType.Resource))
		{
			case RewardType.Resource:
				return new RewardResource(save_key);
			case RewardType.ResourceBin:
				return new RewardResourceBin(save_key);
			case RewardType.Loot:
				return new RewardLoot(save_key);
		}
		return null;
	}
}
