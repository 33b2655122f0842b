/// <summary>
/// Sound ids grouped into #region blocks whose labels give numeric ranges: buttons from 0, player
/// actions such as claw, rope and grab sounds from 100, prize, flyoff, level and jackpot sounds
/// from 400, flapper sounds in the 700s, boosts in the 800s, HUD rewards in the 1000s and claw
/// upgrades in the 1100s. MusicNewnessSticker stands alone at 10000. None is -1, so a field left at
/// its default of 0 means ButtonMinor, not None. Members within a region are not in value order.
/// </summary>
public enum SoundType
{
    None = -1,
#region UIButtons = 0-99
    ButtonMinor = 0,
    ButtonMajor = 1,
#endregion
#region player_action = 100-399
    ClawOpenClose =         100,
    ClawBonusProc =         110,

    GrabButtonActivated =   300,
    GrabButtonInsufficient = 301,

    RopeMovingHorizontal=   200,
    RopeMovingVertical =    201,
    RopeLoweringActivated = 210,
    RopeRaisingDeactivate = 220,
    RopeExiting =           230,
#endregion
#region prize 400-599
    BinItemAcquired =       400,
    BinRareItemAcquired =   401,
    FlyoffPrize =           600,
    FlyoffPrizeLanding =    601,
    FlyoffClawLanding =     610,
    JackpotWin =            520,
    MachineExcitementBuildUp = 420,
    MachineExcitementCelebration = 421,
    MachineExcitementLost =     422,
    PlayerLevelUp =             500,
    PrizeLineComplete =     510,
    RareItemSpawned =       403,
#endregion
#region flapper 700-799
    FlapperBeep             =   700,
    FlapperClickLow         =   701,
    FlapperClickHigh        =   702,
#endregion
#region boosts    800-899
    MagnetPull =        800,
    MagnetActive =      801,
    Tornado =           820,
    Explosion =         830,
    Thunder =           840,
    LightCircle =       810,
    SoftStarPrimary =   811,
    SoftStarSecondary = 812,
#endregion
#region upgrades  1000-1099
    HUDRewardLimitedResource = 1000,
    HUDRewardPrimaryResource = 1001,
    HUDRewardPremiumResource = 1002,
    HUDRewardXP =       1003,
#endregion
#region claw upgrade  1100-1199
    ClawUpgrade = 1100,
    ClawUpgradeFlyoffLanding = 1101,
#endregion
    MusicNewnessSticker = 10000,
}
