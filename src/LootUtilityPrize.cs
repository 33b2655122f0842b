/*
 * Prize utility that changes while PrizelineBonusRareSpawn is active. Rarity One prizes drop to
 * zero, and all others get their base value raised to UtilityExponent.
 */
using UnityEngine;

public class LootUtilityPrize : LootUtility
{
	private LootPrize m_prize = null;
	
	public override void setup(LootBase loot)
	{
		base.setup(loot);
		// The result is null for non-prize loot, so Value then takes the exponent path.
		m_prize = loot as LootPrize;
	}
	
	public override float Value
	{
		get
		{
			if (!PrizelineBonusRareSpawn.IsActive)
			{
				return base.Value;
			}
			if (m_prize != null && m_prize.Rarity == LootPrizeRarity.One)
			{
				return 0f;
			}
			// For example, a base value of 0.5 with exponent 2 gives 0.25.
			return Mathf.Pow(base.Value, PrizelineBonusRareSpawn.UtilityExponent);
		}
	}
}
