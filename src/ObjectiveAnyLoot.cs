/*
 * Loot-count objective in which every acquired loot counts, because is_target accepts anything.
 * Everything else comes from ObjectiveAcquisitionLootBase.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ObjectiveAnyLoot : ObjectiveAcquisitionLootBase
{
	#region Constructor/Deconstructor
	public ObjectiveAnyLoot(string save_key) : base(save_key) { }

	public ObjectiveAnyLoot(string objective_generator_id, PlayerResourceChangeData base_skip_cost, int required_acquisition)
		: base(ObjectiveType.AnyLoot, objective_generator_id, base_skip_cost, required_acquisition) { }
	#endregion

	#region Loot Handling
	public override bool is_target(LootBase loot_base)
	{
		// Because every loot is accepted, is_final_loot reduces to checking that the count is one
		// short.
		return true;
	}
	#endregion
}
