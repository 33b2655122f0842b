/*
 * Loot-count objective that counts only resource capsules, tested with an is check on
 * LootCapsuleResource. As with its capsule siblings, all counting, saving and unsubscribing come
 * from ObjectiveAcquisitionLootBase.
 */
using UnityEngine; 
using System; 

[System.Serializable]
public class ObjectiveAnyCapsuleResource : ObjectiveAcquisitionLootBase
{
	#region Constructor/Deconstructor
	public ObjectiveAnyCapsuleResource(string save_key) : base(save_key) { }
	public ObjectiveAnyCapsuleResource(string objective_generator_id, PlayerResourceChangeData base_skip_cost, int required_acquisition)
		: base(ObjectiveType.AnyCapsuleResource, objective_generator_id, base_skip_cost, required_acquisition) { }
	#endregion

	#region Loot Handling
	public override bool is_target(LootBase loot_base)
	{
		return loot_base is LootCapsuleResource;
	}
	#endregion
}
