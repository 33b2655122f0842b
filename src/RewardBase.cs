/// <summary>
/// Something the player is given. A saved reward keeps its RewardType, from which LoadHelper
/// rebuilds it.
/// </summary>
public abstract class RewardBase
{
	public abstract RewardType RewardType { get; }

	public abstract void activate();

	public static string get_reward_type_save_key(string save_key)
	{
		return save_key + "RewardType";
	}

	public virtual void save(string save_key)
	{
		SaveSystem.set_enum<RewardType>(get_reward_type_save_key(save_key), RewardType);
	}
}
