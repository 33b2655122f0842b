/*
 * Counts completed prize line bonus levels. It listens on the static PrizeLine completion event
 * and adds one for each completion from any line. is_target and is_final_loot judge a single prize
 * against its CurrentBonusLevelThreshold.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ObjectiveAnyPrizeLineBonusLevel : ObjectiveAcquisitionBase, ILootObjective
{
	#region Constructor/Deconstructor
	public ObjectiveAnyPrizeLineBonusLevel(string save_key) : base(save_key) 
	{
		if (Progress < 1)
		{
			PrizeLine.on_prize_line_complete_event += on_prize_line_complete_listener;
		}
	}

	public ObjectiveAnyPrizeLineBonusLevel(string objective_generator_id, PlayerResourceChangeData base_skip_cost, int bonus_levels)
		: base(ObjectiveType.AnyPrizeLineBonusLevel, objective_generator_id, base_skip_cost, bonus_levels)
	{
		PrizeLine.on_prize_line_complete_event += on_prize_line_complete_listener;
	}
	#endregion

	#region Loot Handling
	/// <summary>
	/// True only when the objective lacks one level, this prize is one short of its threshold and
	/// every other prize in the same line is already at its threshold, so collecting it completes
	/// the level and the objective.
	/// </summary>
	public bool is_final_loot(LootBase loot_base)
	{
		LootPrize loot_prize = loot_base as LootPrize;

		if (loot_prize == null)
		{
			return false;
		}

		if (CurrentAcquisition != RequiredAcquisition - 1)
		{
			return false;
		}

		// For example, a threshold of 5 needs a PrizeCount of 4 here.
		if (loot_prize.PrizeCount != loot_prize.CurrentBonusLevelThreshold - 1)
		{
			return false;
		}

		// The other prizes come from the same machine and prize line as this one. The comparison
		// is by reference, so this prize itself is skipped.
		foreach (LootPrize prize in MonoBehaviourSingleton<PrizeManager>.Instance.get_prizes(loot_prize.MachineType, 
			loot_prize.PrizeLineType, SortType.DisplayName))
		{
			if (prize != loot_prize)
			{
				if (prize.PrizeCount != prize.CurrentBonusLevelThreshold)
				{
					return false;
				}
			}
		}

		return true;
	}

	public bool is_target(LootBase loot_base)
	{
		LootPrize loot_prize = loot_base as LootPrize;

		if (loot_prize == null)
		{
			return false;
		}

		// A prize already at or past its threshold cannot advance the level: count 5 with
		// threshold 5 is not a target.
		if (loot_prize.PrizeCount >= loot_prize.CurrentBonusLevelThreshold)
		{
			return false;
		}

		return true;
	}

	private void on_prize_line_complete_listener(PrizeLine prize_line, AcquisitionType acquisition_type)
	{
		// Every completion counts, whichever prize line fires it.
		CurrentAcquisition += 1;
		
		if (on_objective_progress_change_event != null)
			on_objective_progress_change_event(this);

		if (Progress == 1f)
		{
			PrizeLine.on_prize_line_complete_event -= on_prize_line_complete_listener;
		}
	}
	#endregion
}
