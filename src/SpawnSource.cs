/// <summary>
/// Why an item was spawned, from normal play through bonuses, missions and the tutorial. Normal is
/// 0.
/// </summary>
public enum SpawnSource
{
    Normal,
    ClawBonus,
    PrizeLineProc,
    MissionAction,
    MissionAssistance,
    Tutorial
}
