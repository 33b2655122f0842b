/// <summary>
/// A single hook, apply_mystery_reward_source_type, that takes no arguments and returns nothing.
/// </summary>
public interface IMysteryRewardSource
{
    void apply_mystery_reward_source_type();
}
