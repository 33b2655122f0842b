/*
 * Loot capsule whose icon name comes from the inspector. It counts as unlocked only when
 * CapsuleManager has unlocked its type and its local lock is open.
 */
using UnityEngine;
 
public abstract class LootCapsule : LootBase
{
  [SerializeField]
  private CapsuleLock m_local_lock;
  
  [SerializeField]
  private string m_icon_name;
  
  public abstract CapsuleType CapsuleType { get; }
  
  public override string IconName
  {
    get { return m_icon_name; }
  }
  
  public bool IsUnlocked
  {
    get { return MonoBehaviourSingleton<CapsuleManager>.Instance.is_unlocked(CapsuleType) && m_local_lock.IsUnlocked; }
  }
  
  public virtual bool IsValid
  {
    get { return true; }
  }
}
