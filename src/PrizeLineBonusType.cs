/// <summary>
/// Values 1 to 7 cover the acquisition, claw-find, spawn and regen bonuses. The three
/// boost-duration bonuses sit at 101 to 103. Invalid is 0.
/// </summary>
public enum PrizeLineBonusType
{
    AcquisitionResourceLimited =    1,
    AcquisitionResourcePrimary =    2,
    AcquisitionRewardXp =           3,
    BoostDurationFastRope =         103,
    BoostDurationMagnetClaw =       102,
    BoostDurationResourceMultiplier = 101,
    ImprovedClawFind =              4,
    Invalid =                       0,
    RegenAmount =                   6,
    RegenTotalTime =                7,
    SpawnRandomRarePrize =          5
}
