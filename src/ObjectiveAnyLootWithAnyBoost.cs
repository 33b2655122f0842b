using UnityEngine; 
using System; 

/// <summary>
/// Counts any loot collected while at least one boost is active, or a boost capsule itself.
/// </summary>
[System.Serializable]
public class ObjectiveAnyLootWithAnyBoost : ObjectiveAcquisitionLootBase
{
	#region Constructor/Deconstructor
	public ObjectiveAnyLootWithAnyBoost(string save_key) : base(save_key) { }

	public ObjectiveAnyLootWithAnyBoost(string objective_generator_id, PlayerResourceChangeData base_skip_cost, int required_acquisition) 
		: base(ObjectiveType.AnyLootWithAnyBoost, objective_generator_id, base_skip_cost, required_acquisition) { }
	#endregion

	#region Loot Handling
	public override bool is_target(LootBase loot_base)
	{
		//have to be careful here and add this class as a listener AFTER boosts
		//get the boost from the capsule to prevent this objective being completed after all the boosts ran out in a capsule.
		return MonoBehaviourSingleton<BoostManager>.Instance.get_active_boosts().Count > 0 || loot_base is LootCapsuleBoost; 
	}
	#endregion
}
