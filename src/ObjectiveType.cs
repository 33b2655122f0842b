/// <summary>
/// The twenty kinds use each multiple of 100 from Loot (0) to ClawProc (1900) exactly once. Members
/// are listed alphabetically rather than by value, so the next unused multiple is 2000.
/// </summary>
public enum ObjectiveType
{
    AnyCapsule =                    500,
    AnyCapsuleResource =            600,
    AnyCapsuleBoost =               700,
    AnyClaw =                       1800,
    AnyLoot =                       100,
    AnyLootFromPrizeLine =          300,
    AnyLootWithAnyBoost =           400,
    AnyPrize =                      200,
    AnyPrizeLineBonusLevel =        1400,
    BoostLimit =                    900,
    ClawProc =                      1900,
    Loot =                          0,
    LootTag =                       1700,
    MachineComplete =               1200,
    MachineUnlock =                 1100,
    PlayerLevel =                   1000,
    PrizeLineBonusLevel =           1300,
    PrizeWheelSpins =               1500,
    Resource =                      800,
    SellAnyPrize =                  1600
}
