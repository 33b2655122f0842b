/*
 * Counts how many of this prize the player holds and persists that count in SaveSystem under a key
 * built from UniqueID. The count is read and written only through load_count and save_count, so
 * callers must call these to keep it across sessions. Each activation adds one and raises the
 * static acquired event. Selling or trading in a bonus set lowers the count, and the setter clamps
 * it at zero. Bonus thresholds are indexed by the level of the matching prize line.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LootPrize : LootBase
{
	[SerializeField] private PrizeLineType m_prize_line_type = PrizeLineType.LineA;
	[SerializeField] private LootPrizeRarity m_rarity = LootPrizeRarity.One;
	[SerializeField] private PlayerResourceChangeData m_sell_value = null;
	[SerializeField] private int[] m_bonus_level_threshold_counts = null;
	
	private int m_prize_count = 0;
	
	private string CountSaveKey
	{
		get
		{
			return "Prize::" + UniqueID + "::Count";
		}
	}
	
	protected override List<RewardBase> activate_rewards(AcquisitionType type)
	{
		List<RewardBase> rewards = base.activate_rewards(type);
		// The count rises after the base rewards are activated and before listeners are notified,
		// so handlers see the new count.
		PrizeCount += 1;
		if (on_prize_acquired_event != null)
		{
			on_prize_acquired_event(this, type);
		}
		return rewards;
	}
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	public void load_count()
	{
		PrizeCount = SaveSystem.get_int(CountSaveKey, 0);
	}
	
	public void save_count()
	{
		SaveSystem.set_int(CountSaveKey, PrizeCount);
	}
	
	public bool sell_prize(int count)
	{
		// Selling more than is held fails with no change; a count of 0 passes, pays nothing and
		// still raises the sold event.
		if (PrizeCount < count)
		{
			return false;
		}
		PrizeCount -= count;
		// Payout scales with count; for example, selling 3 with a ChangeAmount of 5 adds 15 of the
		// sell resource.
		MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(SellValue.ResourceType, SellValue.ChangeAmount * count, PlayerResourceSource.SellPrize);
		if (on_prizes_sold_event != null)
		{
			on_prizes_sold_event(this, count);
		}
		return true;
	}
	
	//	Note: This will clear a bonus set even if
	//	the user didn't have enough Prizes for the bonus set.
	public void trade_in_bonus_set(int index)
	{
		if (MathHelper.within(index, 0, m_bonus_level_threshold_counts.Length))
		{
			// The subtraction goes through the PrizeCount setter, so the count bottoms out at 0
			// instead of going negative.
			PrizeCount -= m_bonus_level_threshold_counts[index];
		}
	}
	
	public static event Action<LootPrize, AcquisitionType> on_prize_acquired_event;
	public static event Action<LootPrize, int> on_prizes_sold_event;
	
	public int CurrentBonusLevelThreshold
	{
		get
		{
			if (GameHelper.is_index_valid(m_bonus_level_threshold_counts, PrizeLineLevel))
			{
				return m_bonus_level_threshold_counts[PrizeLineLevel];
			}
			// Past the end of the threshold array, the next threshold is effectively unreachable.
			return Int32.MaxValue;
		}
	}
	
	public override string IconName
	{
		get
		{
			return UniqueID;
		}
	}
	
	public int PreviousBonusLevelThreshold
	{
		get
		{
			if (GameHelper.is_index_valid(m_bonus_level_threshold_counts, PrizeLineLevel - 1))
			{
				return m_bonus_level_threshold_counts[PrizeLineLevel - 1];
			}
			// At level 0 there is no earlier threshold, so the previous threshold is 0.
			return 0;
		}
	}
	
	public int PrizeCount
	{
		get
		{
			return m_prize_count;
		}
		private set
		{
			// Negative values are clamped to 0.
			m_prize_count = Mathf.Max(value, 0);
		}
	}
	
	public int PrizeLineLevel
	{
		get
		{
			PrizeLine prize_line = MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_line(MachineType, PrizeLineType);
			if (prize_line == null)
			{
				// Without a prize line for this machine and line type, the level is treated as 0.
				return 0;
			}
			return prize_line.Level;
		}
	}
	
	public PrizeLineType PrizeLineType
	{
		get
		{
			return m_prize_line_type;
		}
	}
	
	public LootPrizeRarity Rarity
	{
		get
		{
			return m_rarity;
		}
	}
	
	public PlayerResourceChangeData SellValue
	{
		get
		{
			return m_sell_value;
		}
	}
}
