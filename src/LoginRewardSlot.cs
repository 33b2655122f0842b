/*
 * Holds one day of the login streak: a serialized generator produces a resource reward, and
 * IsComplete marks whether that day was granted. load and save persist both under a prefix
 * supplied by the manager, with the reward stored under the prefix plus "Reward::".
 */
using System;
using UnityEngine;
 
[Serializable]
public class LoginRewardSlot
{
  [SerializeField]
  private RewardGeneratorResourceScaling m_reward_generator;
  
  public bool IsComplete { get; set; }
  
  public RewardResource Reward { get; set; }

  public RewardGeneratorResourceScaling RewardGenerator
  {
    get { return m_reward_generator; }
  }
  
  public void generate_reward()
  {
    // The as cast yields null when the generator returns a reward that is not a RewardResource.
    Reward = m_reward_generator.generate(1) as RewardResource;
  }
  
  private string get_is_complete_save_key(string save_key_prefix)
  {
    return save_key_prefix + "IsComplete";
  }
  
  private string get_reward_save_key(string save_key_prefix)
  {
    return save_key_prefix + "Reward::";
  }
  
  public void load(string save_key_prefix)
  {
    // Fields are read only when the IsComplete key exists. Otherwise they keep false and a null
    // Reward, which makes the manager treat the system as waiting for its first reward.
    if (SaveSystem.has_key(get_is_complete_save_key(save_key_prefix), SaveKeyType.Other))
    {
      IsComplete = SaveSystem.get_bool(get_is_complete_save_key(save_key_prefix), false);
      Reward = LoadHelper.load_reward(get_reward_save_key(save_key_prefix)) as RewardResource;
    }
  }
  
  public void save(string save_key_prefix)
  {
    SaveSystem.set_bool(get_is_complete_save_key(save_key_prefix), IsComplete);
    
    // A null reward writes nothing under the reward key; only IsComplete is stored.
    if (Reward != null)
    {
      Reward.save(get_reward_save_key(save_key_prefix));
    }
  }
}
