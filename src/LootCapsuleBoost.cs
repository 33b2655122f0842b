/*
 * Boost capsule: on acquisition it grants the base bin rewards and then asks BoostManager to
 * activate its boost type as a capsule activation. It reports invalid when BoostManager has no
 * boost of that type.
 */
using System.Collections.Generic;
using UnityEngine;
 
public class LootCapsuleBoost : LootCapsule
{
  [SerializeField]
  private BoostType m_acquisition_boost_type;
  
  public BoostType AcquisitionBoostType
  {
    get { return m_acquisition_boost_type; }
  }
  
  public override CapsuleType CapsuleType
  {
    get { return global::CapsuleType.Boost; }
  }
  
  protected override List<RewardBase> activate_rewards(AcquisitionType type)
  {
    List<RewardBase> rewards = base.activate_rewards(type);
    // The boost is requested for every acquisition type, including prize wheel and mission
    // rewards, for which the base returns an empty list.
    MonoBehaviourSingleton<BoostManager>.Instance.try_activate_boost(AcquisitionBoostType, BoostActivationType.Capsule);
    return rewards;
  }

  public override bool IsValid
  {
    get
    {
      if (MonoBehaviourSingleton<BoostManager>.Instance.get_boost(AcquisitionBoostType) == null)
      {
        return false;
      }
      
      return base.IsValid;
    }    
  }
  
  public override string ToString()
  {
    return string.Format("{0} ({1})", UniqueID, AcquisitionBoostType);
  }
}
