/// <summary>
/// The prize-line bonus that favours rare prizes: while active, loot utility is raised to
/// UtilityExponent and rarity One prizes get none (LootUtilityPrize).
/// </summary>
public static class PrizelineBonusRareSpawn
{
	public static bool IsActive { get; set; }

	public static float UtilityExponent { get; set; } = 1f;
}
