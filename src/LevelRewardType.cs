/// <summary>
/// Kinds of level reward. Invalid is the zero default.
/// </summary>
public enum LevelRewardType
{
    Invalid,
    LimitedResources,
    PrimaryResources,
    PremiumResources,
    PrizeWheelSpin,
    UnlockMachine,
    UnlockCapsule,
}
