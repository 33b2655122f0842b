/*
 * Counts acquired loot that the subclass's is_target accepts. It listens on the static LootBase
 * loot event until Progress reaches 1, then unsubscribes.
 */
using UnityEngine; 
using System; 

[System.Serializable]
public abstract class ObjectiveAcquisitionLootBase : ObjectiveAcquisitionBase, ILootObjective
{
	#region Variables
	public LootEventData LootEventData { get; private set; }
	#endregion
	
	#region Subclass
	public abstract bool is_target(LootBase loot_base);
	#endregion
	
	#region Constructor/Deconstructor
	public ObjectiveAcquisitionLootBase(string save_key) : base(save_key)
	{
		// A loaded objective that is already complete never subscribes, while the creation
		// constructor below subscribes without this check.
		if (Progress < 1)
		{
			LootBase.on_loot_acquired_event += on_loot_acquired_listener;
		}
	}

	public ObjectiveAcquisitionLootBase(ObjectiveType objective_type, string objective_generator_id, PlayerResourceChangeData base_skip_cost, int required_acquisition) 
		: base(objective_type, objective_generator_id, base_skip_cost, required_acquisition) 
	{ 
		LootBase.on_loot_acquired_event += on_loot_acquired_listener;
	}
	#endregion

	#region Loot Listener
	public bool is_final_loot(LootBase loot_base)
	{
		if (!is_target(loot_base))
		{
			return false;
		}

		// One short means the next target loot completes the objective, for example required 3
		// with current 2.
		if (CurrentAcquisition != RequiredAcquisition - 1)
		{
			return false;
		}

		return true;
	}

	private void on_loot_acquired_listener(LootEventData loot_event_data)
	{
		if (is_target(loot_event_data.loot))
		{
			// The triggering event is exposed only while the progress event fires and is then
			// replaced by an empty LootEventData, so handlers must read it during that call.
			LootEventData = loot_event_data;
			CurrentAcquisition += 1;

			if (on_objective_progress_change_event != null)
				on_objective_progress_change_event(this);

			if (Progress == 1f)
			{
				LootBase.on_loot_acquired_event -= on_loot_acquired_listener;
			}

			LootEventData = new LootEventData();
		}
	}
	#endregion
}
