/*
 * Counts claws added to the ClawInventory rather than loot events. It subscribes to the static
 * claw-added event and unsubscribes once Progress reaches 1.
 */
using UnityEngine; 
using System; 

[System.Serializable]
public class ObjectiveAnyClaw : ObjectiveAcquisitionBase, ILootObjective
{
	#region Constructor/Deconstructor
	public ObjectiveAnyClaw(string save_key) : base(save_key) 
	{ 
		// A loaded objective subscribes only while it is unfinished.
		if (Progress < 1)
		{
			ClawInventory.on_claw_added_event += on_claw_added_listener;
		}
	}

	public ObjectiveAnyClaw(string objective_generator_id, PlayerResourceChangeData base_skip_cost, int num_claws)
		: base(ObjectiveType.AnyClaw, objective_generator_id, base_skip_cost, num_claws) 
	{
		ClawInventory.on_claw_added_event += on_claw_added_listener;
	}
	#endregion

	#region Loot Handling
	public bool is_final_loot(LootBase loot_base)
	{
		return is_target(loot_base) && CurrentAcquisition == RequiredAcquisition - 1;
	}

	public bool is_target(LootBase loot_base)
	{
		return loot_base is LootCapsuleClaw;
	}

	private void on_claw_added_listener(ClawSaveData data, AcquisitionType type)
	{
		// Every claw-added event counts, whatever its data or acquisition type, and is_target is
		// not consulted here.
		CurrentAcquisition += 1;

		if (on_objective_progress_change_event != null)
			on_objective_progress_change_event(this);

		if (Progress == 1f)
		{
			ClawInventory.on_claw_added_event -= on_claw_added_listener;
		}
	}
	#endregion
}
