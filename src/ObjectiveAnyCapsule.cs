/*
 * Loot-count objective in which every acquired capsule counts. Both constructors pass through to
 * ObjectiveAcquisitionLootBase with the type fixed to AnyCapsule.
 */
using UnityEngine; 
using System; 

[System.Serializable]
public class ObjectiveAnyCapsule : ObjectiveAcquisitionLootBase
{
	#region Constructor/Deconstructor
	public ObjectiveAnyCapsule(string save_key) : base(save_key) { }
	public ObjectiveAnyCapsule(string objective_generator_id, PlayerResourceChangeData base_skip_cost, int required_acquisition)
		: base(ObjectiveType.AnyCapsule, objective_generator_id, base_skip_cost, required_acquisition) { }
	#endregion

	#region Loot Handling
	public override bool is_target(LootBase loot_base)
	{
		// This is a type test, so subclasses of LootCapsule count too.
		return loot_base is LootCapsule;
	}
	#endregion
}
