/*
 * Loot-count objective that counts only boost capsules, tested with an is check on
 * LootCapsuleBoost. All counting, saving and unsubscribing come from ObjectiveAcquisitionLootBase.
 */
using UnityEngine; 
using System; 

[System.Serializable]
public class ObjectiveAnyCapsuleBoost : ObjectiveAcquisitionLootBase
{
	#region Constructor/Deconstructor
	public ObjectiveAnyCapsuleBoost(string save_key) : base(save_key) { }
	public ObjectiveAnyCapsuleBoost(string objective_generator_id, PlayerResourceChangeData base_skip_cost, int required_acquisition)
		: base(ObjectiveType.AnyCapsuleBoost, objective_generator_id, base_skip_cost, required_acquisition) { }
	#endregion

	#region Loot Handling
	public override bool is_target(LootBase loot_base)
	{
		return loot_base is LootCapsuleBoost;
	}
	#endregion
}
