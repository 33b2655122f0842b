/*
 * Claw capsule: on acquisition it adds a claw to ClawInventory after the base rewards. The claw
 * data comes from the ClawSaveData property, which by default asks ClawHelper for newly generated
 * data each time it is read; subclasses can override the property.
 */
using System.Collections.Generic;
using UnityEngine;
 
public class LootCapsuleClaw : LootCapsule
{
  protected virtual ClawSaveData ClawSaveData
  {
    get { return MonoBehaviourSingleton<ClawHelper>.Instance.generate_new_claw_save_data(); }
  }
  
  public override CapsuleType CapsuleType
  {
    get { return global::CapsuleType.Claw; }
  }
  
  protected override List<RewardBase> activate_rewards(AcquisitionType type)
  {
    List<RewardBase> rewards = base.activate_rewards(type);
    generate_new_claw(type);
    return rewards;
  }
  
  private void generate_new_claw(AcquisitionType type)
  {
    // The property is read once, so the data passed to the inventory is a single generated set.
    ClawSaveData save_data = ClawSaveData;
    MonoBehaviourSingleton<ClawInventory>.Instance.add(save_data, type);
  }
  
  public override string ToString()
  {
    return string.Format("{0}({1})", UniqueID, DisplayName);
  }
}
