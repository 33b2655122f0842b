/*
 * Tracks how many boosts are active at once. On every boost activation and deactivation it
 * refreshes the count from the BoostManager, and once the required number is reached it
 * unsubscribes from both Boost events.
 */
using UnityEngine; 
using System; 

[Serializable]
public class ObjectiveBoostLimit : ObjectiveAcquisitionBase, ILootObjective
{
	#region Constructor/Deconstructor
	/// <summary>
	/// A loaded objective only subscribes if still unfinished, as its siblings do.
	/// </summary>
	public ObjectiveBoostLimit(string save_key) : base(save_key)
	{
		if (Progress < 1)
		{
			Boost.on_boost_activated_event += on_boost_activated_listener;
			Boost.on_boost_deactivated_event += on_boost_deactivated_listener;
		}
	}

	public ObjectiveBoostLimit(string objective_generator_id, PlayerResourceChangeData base_skip_cost, int required_acquisition)
		: base(ObjectiveType.BoostLimit, objective_generator_id, base_skip_cost, required_acquisition) 
	{
		// With the count still at 0, only a required amount of 0 or less gives Progress 1 and
		// skips subscribing.
		if (Progress < 1)
		{
			Boost.on_boost_activated_event += on_boost_activated_listener;
			Boost.on_boost_deactivated_event += on_boost_deactivated_listener;
		}
	}
	#endregion

	#region Loot Listener
	public bool is_final_loot(LootBase loot_base)
	{
		if (!is_target(loot_base))
		{
			return false;
		}

		if (CurrentAcquisition != RequiredAcquisition - 1)
		{
			return false;
		}

		return true;
	}

	public bool is_target(LootBase loot_base)
	{
		// is_final_loot flags a boost capsule when one more active boost is needed, for example
		// required 3 with 2 active.
		return loot_base is LootCapsuleBoost;
	}

	private void on_boost_activated_listener(Boost boost, BoostActivationType activation_type, float time_added)
	{
		update_progress();
	}

	private void on_boost_deactivated_listener(Boost boost)
	{
		update_progress();
	}

	private void update_progress()
	{
		// The count is overwritten each time, so it can drop when a boost ends, until it first
		// reaches the target.
		CurrentAcquisition = MonoBehaviourSingleton<BoostManager>.Instance.get_active_boosts().Count;

		if (on_objective_progress_change_event != null)
			on_objective_progress_change_event(this);

		// With required 3, two active boosts give about 0.67 and listening continues. A third
		// activation gives 3 and unsubscribes, and Progress clamps any count above 3 back to 3.
		if (Progress == 1)
		{
			Boost.on_boost_activated_event -= on_boost_activated_listener;
			Boost.on_boost_deactivated_event -= on_boost_deactivated_listener;
		}
	}
	#endregion
}
