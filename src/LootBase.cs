/*
 * Provides the base for collectible loot items with inspector-set data, bin rewards and a tag
 * bitmask. Awake fetches the required LootUtility and sets it up with this object, and Utility
 * reads its value from that component. on_acquisition plays the loot sound, activates rewards
 * through the overridable activate_rewards, and then raises on_loot_acquired_event with the loot,
 * rewards, acquisition type, positions and grab count. Subclasses extend activate_rewards to add
 * their own effects after the base rewards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
/// <summary>
/// Unity adds a LootUtility whenever this component is added, so GetComponent in Awake finds one.
/// </summary>
[RequireComponent(typeof(LootUtility))]
public abstract class LootBase : MonoBehaviour, ISortable, IUtilityObject
{
  [SerializeField]
  private MachineType m_machine_type;
  
  [SerializeField]
  private float m_bin_sound_delay;
  
  [SerializeField]
  private string m_display_name;
  
  [SerializeField]
  private string m_unique_id;
  
  [SerializeField]
  private ResourceID m_resource_id;
  
  [SerializeField]
  private List<RewardResourceBin> m_bin_rewards;
  
  [SerializeField]
  private float m_difficulty;
  
  [SerializeField]
  private int m_sort_weight;

  /// <summary>
  /// Bitmask of LootTag values read by has_tag; it is hidden from the inspector.
  /// </summary>
  [SerializeField, HideInInspector]
  private int m_tag_mask;
  
  private LootUtility m_loot_utility;
  
  public abstract string IconName { get; }
  public List<RewardResourceBin> BinRewards { get { return m_bin_rewards; } }
  public float Difficulty { get { return m_difficulty; } }
  public virtual string DisplayName { get { return m_display_name; } }
  public int LootTagMask { get { return m_tag_mask; } }
  public MachineType MachineType { get { return m_machine_type; } }
  public string ObjectName { get { return name; } }
  public ResourceID ResourceID { get { return m_resource_id; } }
  public int SortWeight { get { return m_sort_weight; } }
  public string UniqueID { get { return m_unique_id; } }
  
  /// <summary>
  /// Reads from the component fetched in Awake, so it is unavailable before Awake has run.
  /// </summary>
  public float Utility
  {
    get { return m_loot_utility.Value; }
  }
  
  public static event Action<LootEventData> on_loot_acquired_event;
  
  protected virtual List<RewardBase> activate_rewards(AcquisitionType acquisition_type)
  {
    List<RewardBase> rewards_activated = new List<RewardBase>();
    
    // Prize wheel and mission reward acquisitions skip the bin rewards and return an empty list.
    if (acquisition_type != AcquisitionType.PrizeWheel && acquisition_type != AcquisitionType.MissionReward)
    {
      foreach (RewardResourceBin bin_reward in BinRewards)
      {
        bin_reward.activate();
        rewards_activated.Add(bin_reward);
      }
    }
    
    return rewards_activated;
  }
  
  /// <summary>
  /// Subclasses that override this must call base so that Utility has a component to read from.
  /// </summary>
  protected virtual void Awake()
  {
    m_loot_utility = GetComponent<LootUtility>();
    m_loot_utility.setup(this);
  }
  
  protected virtual void check_asserts()
  {
  }
  
  /// <summary>
  /// Passes only if every bit of each given tag is set. Example: mask 0b0110 with tag 0b0100
  /// passes, while tag 0b1100 gives 0b0100, which is not equal to the tag, so the method returns
  /// false. An empty tag list returns true.
  /// </summary>
  public bool has_tag(params LootTag[] tags)
  {
    for (int i = 0; i < tags.Length; i++)
    {
      if ((LootTagMask & (int)tags[i]) != (int)tags[i])
      {
        return false;
      }
    }
    
    return true;
  }
  
  public void on_acquisition(AcquisitionType acquisition_type,
                             Vector3? screen_position = null,
                             Vector3? world_position = null,
                             int grabs_elapsed = 0)
  {
    // The sound is started before the rewards are activated.
    MonoBehaviourSingleton<SoundManager>.Instance.play_loot_sound(this, acquisition_type, m_bin_sound_delay);
    List<RewardBase> rewards_activated = activate_rewards(acquisition_type);
    
    // Event data is built only when there are listeners; rewards are activated either way.
    if (on_loot_acquired_event != null)
    {
      LootEventData event_data = new LootEventData();
      event_data.loot = this;
      event_data.rewards = rewards_activated;
      event_data.acquisition_type = acquisition_type;
      event_data.screen_position = screen_position;
      event_data.world_position = world_position;
      event_data.grabs_elapsed = grabs_elapsed;
      on_loot_acquired_event(event_data);
    }
  }
  
  public void on_setup()
  {
    check_asserts();
  }
}
