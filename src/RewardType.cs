/// <summary>
/// Most kinds sit at multiples of 100, but ResourceBin is 10. Resource is 0, so it is the default.
/// </summary>
public enum RewardType
{
    Resource =                  0,
    Loot =                      100,
    AnyPrize =                  200,
    Claw =                      300,
    LevelRewardResource =       400,
    LevelRewardUnlockCapsule =  500,
    LevelRewardUnlockMachine =  600,
    ResourceBin =               10
}
