/*
 * Tracks a daily check-in streak and grants one reward per consecutive day from an ordered list of
 * slots. on_setup subscribes on_login_listener to Main.on_login_event. load restores the last
 * check-in date and each slot from SaveSystem under indexed key prefixes, and save writes them
 * back, so load belongs before the first login event. On each login, today's date is compared with
 * the day after the last check-in: the same day does nothing, the next day completes the next
 * slot, and a later day resets the slots and starts again. Each grant raises on_login_reward_event
 * with its slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
 
public class LoginRewardManager : MonoBehaviourSingleton<LoginRewardManager>
{
  private const string IS_WAITING_FOR_FIRST_LOGIN_REWARD_SAVE_KEY = "LoginRewardManager::IsWaitingForFirstLoginReward";
  private const string LAST_CHECK_IN_DATE_SAVE_KEY = "LoginRewardManager::LastCheckIn";
  
  [SerializeField]
  private List<LoginRewardSlot> m_login_reward_slots;
  
  [SerializeField]
  private int m_min_player_level;
  
  /// <summary>
  /// Starts at default(DateTime) until load reads a saved date.
  /// </summary>
  private DateTime m_last_check_in_date = default(DateTime);
  
  public static event Action<LoginRewardSlot> on_login_reward_event;
  
  public bool IsWaitingForFirstLoginReward
  {
    get { return SaveSystem.get_bool(IS_WAITING_FOR_FIRST_LOGIN_REWARD_SAVE_KEY, false); }
    
    set { SaveSystem.set_bool(IS_WAITING_FOR_FIRST_LOGIN_REWARD_SAVE_KEY, value); }
  }
  
  public DateTime LastCheckInDate
  {
    get { return m_last_check_in_date; }
  }
  
  public List<LoginRewardSlot> LoginRewardSlots
  {
    get { return m_login_reward_slots; }
    
    private set { m_login_reward_slots = value; }
  }
  
  void Awake()
  {
    MonoBehaviourSingleton<LoginRewardManager>.Instance = this;
  }
  
  public void on_setup()
  {
    Main.on_login_event += on_login_listener;
  }
  
  public void load()
  {
    m_last_check_in_date = SaveSystem.get_date(LAST_CHECK_IN_DATE_SAVE_KEY, default(DateTime));
    
    for (int i = 0; i < LoginRewardSlots.Count; i++)
    {
      LoginRewardSlots[i].RewardGenerator.Source = PlayerResourceSource.Login;
      LoginRewardSlots[i].load(get_slot_save_key_prefix(i));
    }
    
    // True when any slot has no reward or an Invalid one, as after a first run where no slot keys
    // were saved and each Reward stayed null. The next login then goes through
    // activate_first_login_reward, which regenerates all slots before granting.
    IsWaitingForFirstLoginReward = LoginRewardSlots.FirstOrDefault(x => x.Reward == null || x.Reward.ResourceType == PlayerResourceType.Invalid) != null;
  }
  
  private void on_consecutive_login_ended(DateTime check_in)
  {
    m_last_check_in_date = check_in;
    reset_slots();
    activate_next_reward();
  }
  
  public void on_login_listener()
  {
    // Date drops the time of day from the local clock, so every comparison below works in whole
    // days.
    DateTime today = DateTime.Now.Date;
    
    if (IsWaitingForFirstLoginReward)
    {
      activate_first_login_reward(today);
    }
    else
    {
      // Example: with the last check-in on day D, a login on D does nothing; on D+1 it grants the
      // next slot and moves the date to D+1; on D+3 it ends the streak, regenerates the slots,
      // grants the first one and sets the date to D+3.
      DateTime next_logged_in_day = m_last_check_in_date.AddDays(1);
      
      if (today < next_logged_in_day)
      {
        // do nothing
      }
      else if (today > next_logged_in_day)
      {
        on_consecutive_login_ended(today);
      }
      else if (today == next_logged_in_day)
      {
        activate_next_reward();
        m_last_check_in_date = today;
      }
    }
  }
  
  private void activate_first_login_reward(DateTime time)
  {
    // During the first session nothing happens and the waiting flag stays set, so the first reward
    // is granted on a login in a later session.
    if (!Main.IsFirstSession)
    {
      reset_slots();
      activate_next_reward();
      m_last_check_in_date = time;
    }
  }
  
  private void activate_next_reward()
  {
    // Slots are granted in list order. When every slot is complete, the cycle restarts by
    // regenerating all slots and granting slot 0.
    LoginRewardSlot slot = LoginRewardSlots.FirstOrDefault(x => !x.IsComplete);
    
    if (slot == null)
    {
      reset_slots();
      slot = LoginRewardSlots[0];
    }
    
    slot.IsComplete = true;
    slot.Reward.activate();
    IsWaitingForFirstLoginReward = false;
    
    if (on_login_reward_event != null)
    {
      on_login_reward_event(slot);
    }
  }
  
  #region Debug Methods
  public void debug_activate_next_reward()
  {
    if (IsWaitingForFirstLoginReward)
    {
      activate_first_login_reward(DateTime.Now.Date);
    }
    else
    {
      activate_next_reward();
    }
  }
  
  /// <summary>
  /// Clears the date and each slot's state and reward, but neither regenerates rewards nor touches
  /// the waiting flag.
  /// </summary>
  public void debug_reset_system()
  {
    m_last_check_in_date = default(DateTime);
    
    foreach (LoginRewardSlot slot in LoginRewardSlots)
    {
      slot.IsComplete = false;
      slot.Reward = null;
    }
  }
  #endregion
  
  #region Save/Load Methods
  private string get_slot_save_key_prefix(int index)
  {
    // Example: index 3 gives "LoginRewardManager::Slot[03]::". The "00" format pads to two digits,
    // so index 100 and above gets three.
    return "LoginRewardManager::Slot[" + index.ToString("00") + "]::";
  }
  
  public void reset_slots()
  {
    foreach (LoginRewardSlot slot in LoginRewardSlots)
    {
      slot.IsComplete = false;
      slot.generate_reward();
    }
  }
  
  public void save()
  {
    SaveSystem.set_date(LAST_CHECK_IN_DATE_SAVE_KEY, m_last_check_in_date);
    
    for (int i = 0; i < LoginRewardSlots.Count; i++)
    {
      LoginRewardSlots[i].save(get_slot_save_key_prefix(i));
    }
  }
  #endregion
}
