/*
 * Counts claw bonus procs, adding one for each static proc event from ClawBonusBase and
 * unsubscribing once Progress reaches 1. Unlike its siblings, it does not implement
 * ILootObjective.
 */
using UnityEngine; 
using System; 

[Serializable]
public class ObjectiveClawProc : ObjectiveAcquisitionBase
{
	#region Constructor/Deconstructor
	public ObjectiveClawProc(string save_key) : base(save_key) 
	{
		if (Progress < 1)
		{
			ClawBonusBase.on_claw_proc_event += on_claw_proc_listener;
		}
	}

	public ObjectiveClawProc(string objective_generator_id, PlayerResourceChangeData base_skip_cost, int num_claws)
		: base(ObjectiveType.ClawProc, objective_generator_id, base_skip_cost, num_claws) 
	{
		// A new objective always subscribes, even when the required amount is 0 or less.
		ClawBonusBase.on_claw_proc_event += on_claw_proc_listener;
	}
	#endregion

	#region Loot Handling
	private void on_claw_proc_listener(ClawBonusBase claw_bonus)
	{
		CurrentAcquisition += 1;

		if (on_objective_progress_change_event != null)
			on_objective_progress_change_event(this);

		if (Progress == 1f)
		{
			ClawBonusBase.on_claw_proc_event -= on_claw_proc_listener;
		}
	}
	#endregion
}
