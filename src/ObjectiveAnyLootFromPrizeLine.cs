/*
 * Loot-count objective limited to the prizes of one machine's prize line. The machine and prize
 * line are given at creation and saved beside the base counts. is_target matches incoming loot
 * against that line's prizes by UniqueID.
 */
using UnityEngine; 
using System;

[System.Serializable]
public class ObjectiveAnyLootFromPrizeLine : ObjectiveAcquisitionLootBase, IObjectiveSpecificMachine, IObjectiveSpecificPrizeLine
{
	#region Variables
	private MachineType m_machine_type;
	private PrizeLineType m_prize_line_type;
	#endregion

	#region Properties
	public MachineType MachineType
	{
		get { return m_machine_type; }
	}

	public PrizeLineType PrizeLineType
	{
		get { return m_prize_line_type; }
	}
	#endregion

	#region Constructor/Deconstructor
	public ObjectiveAnyLootFromPrizeLine(string save_key) : base(save_key) { }
	
	public ObjectiveAnyLootFromPrizeLine(string objective_generator_id, PlayerResourceChangeData base_skip_cost, int required_acquisition, MachineType machine_type,
		PrizeLineType prize_line_type) : base(ObjectiveType.AnyLootFromPrizeLine, objective_generator_id, base_skip_cost, required_acquisition)
	{
		m_machine_type = machine_type;
		m_prize_line_type = prize_line_type;
	}
	#endregion

	#region Save/Load
	private string get_machine_type_save_key(string save_key)
	{
		return save_key + "MachineType";
	}

	private string get_prize_line_type_save_key(string save_key)
	{
		return save_key + "PrizeLine";
	}

	/// <summary>
	/// This runs from the ObjectiveBase constructor through the virtual load call, so both fields
	/// are already loaded before any constructor body runs, including the subscription check.
	/// Missing keys fall back to Invalid.
	/// </summary>
	protected override void load(string save_key)
	{
		base.load(save_key);
		m_machine_type = SaveSystem.get_enum<MachineType>(get_machine_type_save_key(save_key), MachineType.Invalid);
		m_prize_line_type = SaveSystem.get_enum<PrizeLineType>(get_prize_line_type_save_key(save_key), PrizeLineType.Invalid);
	}

	public override void save(string save_key)
	{
		base.save(save_key);
		SaveSystem.set_enum<MachineType>(get_machine_type_save_key(save_key), MachineType);
		SaveSystem.set_enum<PrizeLineType>(get_prize_line_type_save_key(save_key), PrizeLineType);
	}
	#endregion

	#region Loot Handling
	public override bool is_target(LootBase loot_base)
	{
		// Fetches and scans the line's prizes again on every loot event and returns on the first
		// UniqueID match. A line with no prizes matches nothing, and the sort order does not
		// change the result.
		foreach (LootPrize prize in MonoBehaviourSingleton<PrizeManager>.Instance.get_prizes(MachineType, PrizeLineType, SortType.DisplayName))
		{
			if (prize.UniqueID == loot_base.UniqueID)
			{
				return true;
			}
		}

		return false;
	}
	#endregion
}
