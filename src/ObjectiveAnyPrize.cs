/*
 * Loot-count objective that counts every acquired LootPrize, tested by type. Counting, saving and
 * unsubscribing are inherited from ObjectiveAcquisitionLootBase, and only the constructors differ.
 */
using UnityEngine; 
using System; 

[System.Serializable]
public class ObjectiveAnyPrize : ObjectiveAcquisitionLootBase
{
	#region Constructor/Deconstructor
	public ObjectiveAnyPrize(string save_key) : base(save_key) { }

	public ObjectiveAnyPrize(string objective_generator_id, PlayerResourceChangeData base_skip_cost, int required_acquisition) 
		: base(ObjectiveType.AnyPrize, objective_generator_id, base_skip_cost, required_acquisition) { }
	#endregion

	#region Loot Handling
	public override bool is_target(LootBase loot_base)
	{
		return loot_base is LootPrize;
	}
	#endregion
}
