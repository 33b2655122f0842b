/*
 * Claw capsule that adds the claw data set in the inspector instead of generated data.
 */
using UnityEngine;
 
public class LootCapsuleClawPreset : LootCapsuleClaw
{
  [SerializeField]
  private ClawSaveData m_data;
  
  protected override ClawSaveData ClawSaveData
  {
    get { return m_data; }
  }
}
