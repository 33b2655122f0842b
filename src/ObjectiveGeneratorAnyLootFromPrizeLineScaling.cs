/*
 * Picks a random non-maxed prize line from the highest unlocked machine that has one, and builds
 * an ObjectiveAnyLootFromPrizeLine for it with a scaled amount. The same search decides
 * IsGeneratorActive and runs again on each call.
 */
using UnityEngine; 
using System; 
using System.Collections.Generic;

[Serializable]
public class ObjectiveGeneratorAnyLootFromPrizeLineScaling : ObjectiveGeneratorScalingAmountBase
{
	#region Subclass
	public override ObjectiveBase generate()
	{
		PrizeLine prize_line = GameHelper.get_random_entry(get_target_prize_lines());

		// When no line qualifies, generate returns null instead of an objective.
		if (prize_line == null)
		{
			return null;
		}

		return new ObjectiveAnyLootFromPrizeLine(m_unique_id, m_base_skip_cost, generate_amount(), prize_line.MachineType, prize_line.PrizeLineType);
	}

	private List<PrizeLine> get_target_prize_lines()
	{
		List<PrizeLine> prize_lines = new List<PrizeLine>();

		if (!MonoBehaviourSingleton<MachineManager>.Instance.is_machine_unlock_imminent())
		{
			List<Machine> machines = MonoBehaviourSingleton<MachineManager>.Instance.Machines;

			//go to highest machine unlocked to lowest looking for an active prize line
			for (int i = machines.Count - 1; i >= 0; i--)
			{
				// With Machines listed as A and B unlocked and C locked, C is skipped and B's
				// non-maxed lines are returned. A is checked only if every line of B is maxed.
				if (machines[i].Unlocked)
				{
					foreach (PrizeLine prize_line in MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_lines(machines[i].MachineType))
					{
						if (!prize_line.IsMaxed)
						{
							prize_lines.Add(prize_line);
						}
					}

					if (prize_lines.Count != 0)
					{
						return prize_lines;
					}
				}
			}
		}

		return prize_lines;
	}

	public override bool IsGeneratorActive { get { return get_target_prize_lines().Count > 0; } }
	public override Type ObjectiveType { get { return typeof(ObjectiveAnyLootFromPrizeLine); } }
	#endregion
}
