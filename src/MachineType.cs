/// <summary>
/// Machine ids spaced 100 apart, from Arcade at 100 to StarryNile at 600. Invalid is 0.
/// </summary>
public enum MachineType  
{
    Arcade =        100,
    Boardwalk =     200,
    DeepSea =       300,
    FantasyLand =   500,
    Invalid =       0,
    LostRuins =     400,
    StarryNile =    600,
}
