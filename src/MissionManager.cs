/*
 * Keeps unlocked mission slots filled, taking linear generators first, then the priority
 * repeatable generator, then the ordinary repeatable one. on_setup must run before load. It
 * gathers the generators and subscribes to reward-consumed, level-up and loot-acquired events, and
 * each of these refreshes the slots. save writes the missions of unlocked slots under compact
 * indexed keys plus a count, and load rebuilds them into the first slots. m_previous_priority
 * makes each new linear mission take a higher priority than the last one chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MissionManager : MonoBehaviourSingleton<MissionManager>
{
    private const string HAD_FIRST_COOLDOWN_SAVE_KEY = "MissionManager::HadFirstCooldown";
    private const string MISSION_COUNT_SAVE_KEY = "Mission::Count";

    [SerializeField]
    private List<MissionSlot> m_slots;

    [SerializeField]
    private RepeatableMissionGenerator m_priority_repeatable_mission_generator;

    [SerializeField]
    private RepeatableMissionGenerator m_repeatable_mission_generator;

    private bool m_had_first_cooldown;

    public List<LinearMissionGenerator> LinearMissionGenerators { get; private set; }

    public RepeatableMissionGenerator PriorityRepeatableMissionGenerator { get; private set; }

    public RepeatableMissionGenerator RepeatableMissionGenerator { get; private set; }

    public List<MissionSlot> Slots
    {
        get
        {
            return m_slots;
        }
    }

    public bool SystemLocked
    {
        get
        {
            // True while the player's level is below every slot's unlock level.
            return SystemUnlockLevel > MonoBehaviourSingleton<Player>.Instance.Level;
        }
    }

    public int SystemUnlockLevel
    {
        get
        {
            // With no slots this returns int.MaxValue, so the system stays locked.
            int min_value = int.MaxValue;
            foreach (MissionSlot mission_slot in Slots)
                min_value = Mathf.Min(min_value, mission_slot.UnlockLevel);
            return min_value;
        }
    }

    /// <summary>
    /// Held only in memory: save and load never touch it, so it starts at 0 in each run and
    /// otherwise changes only in start_next_linear_mission and debug_reset_linear_missions.
    /// </summary>
    int m_previous_priority;

    private void Awake()
    {
        // Instance is assigned in Awake, so other code can reach the manager only after this
        // component has awoken.
        MonoBehaviourSingleton<MissionManager>.Instance = this;
    }

    public void debug_reset_linear_missions()
    {
        LinearMissionGenerators.ForEach(delegate (LinearMissionGenerator x)
        {
            x.debug_reset_completion_data();
        });
        m_previous_priority = 0;
    }

    public void debug_reset_repeatable_missions()
    {
        PriorityRepeatableMissionGenerator.debug_reset_cooldowns();
        this.RepeatableMissionGenerator.debug_reset_cooldowns();
    }

    public void debug_skip_linear_missions()
    {
        LinearMissionGenerators.ForEach(delegate (LinearMissionGenerator x)
        {
            x.debug_skip();
        });
    }

    private string get_mission_save_key_base(int index)
    {
        // Two-digit index: 3 gives "Mission[03]::". It is a compact save index, not a slot index.
        return "Mission[" + index.ToString("00") + "]::";
    }

    private string get_viewed_save_key(int index)
    {
        // Keyed by slot index, unlike mission keys, which use the compact save index.
        return "MissionSlot[" + index.ToString() + "]::Viewed";
    }

    private bool is_in_progress(string mission_generator_id)
    {
        // Checks every slot, locked or not, so a generator gets at most one mission in play at a
        // time.
        return
            Slots.FirstOrDefault(x => x.Mission != null && x.Mission.UniqueGeneratorID == mission_generator_id) != null;
    }

    public void load()
    {
        Debug.LogError("Mission Load......");
        // Example: a saved count of 7 with 5 slots loads only 5 missions.
        int mission_count = Mathf.Clamp(SaveSystem.get_int(MISSION_COUNT_SAVE_KEY, 0), 0, Slots.Count);
        for (int i = 0; i < Slots.Count; i++)
        {
            // A reload (another saved state) first lets go of the missions in play.
            if (Slots[i].Mission != null)
            {
                Slots[i].Mission.release();
                Slots[i].Mission = null;
            }
            if (i < mission_count)
            {
                Mission mission = new Mission(get_mission_save_key_base(i));
                if (mission != null)
                {
                    Slots[i].Mission = mission;
                }
            }
            // Set after the Mission assignment above, because assigning Mission clears Viewed.
            Slots[i].Viewed = SaveSystem.get_bool(get_viewed_save_key(i), false);
        }
        m_had_first_cooldown = SaveSystem.get_bool(HAD_FIRST_COOLDOWN_SAVE_KEY, false);
        // On a first session, load schedules no refresh.
        if (Main.IsFirstSession == false)
        {
            // Queued through GameHelper.wait_to_call with zero delay rather than called directly,
            // as also done after rewards are consumed.
            GameHelper.wait_to_call(this, refresh_mission_slots, 0f, false);
        }

        LinearMissionGenerators.ForEach(delegate (LinearMissionGenerator x)
        {
            x.on_load();
        });
        PriorityRepeatableMissionGenerator.on_load();
        this.RepeatableMissionGenerator.on_load();
    }

    private void on_loot_acquired_listener(LootEventData loot_event_data)
    {
        // Loot from the prize wheel or from mission rewards does not trigger a refresh.
        if (loot_event_data.acquisition_type != AcquisitionType.PrizeWheel && loot_event_data.acquisition_type != AcquisitionType.MissionReward)
        {
            refresh_mission_slots();
        }
    }

    private void on_mission_rewards_consumed_listener(Mission mission)
    {
        // Only a mission that sits in a slot frees that slot; other missions are ignored.
        MissionSlot mission_slot = Slots.FirstOrDefault(x => x.Mission == mission);
        if (mission_slot != null)
        {
            mission_slot.Mission = null;
            GameHelper.wait_to_call(this, refresh_mission_slots, 0f, false);
        }
    }

    private void on_player_level_increased_listener(int level)
    {
        refresh_mission_slots();
    }

    public void on_setup()
    {
        LinearMissionGenerators = new List<LinearMissionGenerator>(GetComponentsInChildren<LinearMissionGenerator>());
        LinearMissionGenerators.ForEach(delegate (LinearMissionGenerator x)
        {
            x.on_setup();
        });
        // Both repeatable generators are reached through GetComponent on their serialized
        // references, then set up.
        PriorityRepeatableMissionGenerator = m_priority_repeatable_mission_generator.GetComponent<RepeatableMissionGenerator>();
        PriorityRepeatableMissionGenerator.on_setup();
        this.RepeatableMissionGenerator = m_repeatable_mission_generator.GetComponent<RepeatableMissionGenerator>();
        this.RepeatableMissionGenerator.on_setup();
        Mission.on_mission_rewards_consumed_event += on_mission_rewards_consumed_listener;
        Player.on_level_increased_event += on_player_level_increased_listener;
        LootBase.on_loot_acquired_event += on_loot_acquired_listener;
    }

    public void save()
    {
        int mission_count = 0;
        for (int i = 0; i < Slots.Count; i++)
        {
            // Locked slots save neither their mission nor their viewed flag. Example: missions in
            // slots 0 and 2 with slot 1 empty are saved as Mission[00] and Mission[01] with a
            // count of 2, and load puts them into slots 0 and 1.
            if (Slots[i].IsUnlocked == true)
            {
                if (Slots[i].Mission != null)
                {
                    Slots[i].Mission.save(get_mission_save_key_base(mission_count));
                    mission_count++;
                }
                SaveSystem.set_bool(get_viewed_save_key(i), Slots[i].Viewed);
            }
        }
        SaveSystem.set_int(MISSION_COUNT_SAVE_KEY, mission_count);
        SaveSystem.set_bool(HAD_FIRST_COOLDOWN_SAVE_KEY, m_had_first_cooldown);
    }

    private void refresh_mission_slots()
    {
        // Each unlocked empty slot tries for a linear mission and falls back to a repeatable one.
        // A slot can stay empty if neither generator yields a mission.
        if (!SystemLocked)
        {
            foreach (MissionSlot mission_slot in Slots)
            {
                if (mission_slot.IsUnlocked)
                {
                    if (mission_slot.Mission == null)
                    {
                        if (!start_next_linear_mission(mission_slot))
                        {
                            start_next_repeatable_mission(mission_slot);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks the lowest priority above m_previous_priority among active linear generators that are not
    /// already in a slot, chosen at random among ties.
    /// </summary>
    private bool start_next_linear_mission(MissionSlot slot)
    {
        List<LinearMissionGenerator> linear_mission_generators = LinearMissionGenerators.FindAll(x => x.IsGeneratorActive && !is_in_progress(x.UniqueGeneratorID));
        if (linear_mission_generators.Count <= 0)
        {
            return false;
        }
        // Example: with m_previous_priority 2 and active priorities 1, 3, 3 and 5, the target is
        // 3, and one of the two priority-3 generators is picked at random.
        int target_priority = int.MaxValue;
        foreach (LinearMissionGenerator generator in linear_mission_generators)
        {
            // Only priorities above m_previous_priority count; the lowest of them is the target.
            if (generator.Priority < target_priority && generator.Priority > m_previous_priority)
            {
                target_priority = generator.Priority;
            }
        }
        // If every priority is at or below m_previous_priority, target_priority stays int.MaxValue
        // and normally nothing matches.
        LinearMissionGenerator target_generator = GameHelper.get_random_entry(linear_mission_generators.FindAll(x => x.Priority == target_priority));
        if (target_generator == null)
        {
            return false;
        }
        // The priority advances before generate_mission runs, so it has already moved even when
        // that call returns null.
        m_previous_priority = target_priority;
        Mission mission = target_generator.generate_mission();
        if (mission == null)
        {
            return false;
        }
        slot.Mission = mission;
        return true;
    }

    private void start_next_repeatable_mission(MissionSlot slot)
    {
        // The missions in unlocked slots, including the ones just filled during this refresh, are
        // passed so the generators can see what is already in play.
        List<Mission> missions = new List<Mission>(
            this.Slots.FindAll(
                delegate (MissionSlot x)
                {
                    return (x.IsUnlocked && x.Mission != null);
                }).Select(delegate (MissionSlot x)
                {
                    return x.Mission;
                })
        );
        // The ordinary repeatable generator is asked only when the priority generator returns
        // null. If both return null, the slot stays empty.
        Mission mission = PriorityRepeatableMissionGenerator.generate_mission(missions);
        if (mission == null)
        {
            mission = this.RepeatableMissionGenerator.generate_mission(missions);
            if (mission == null)
            {
                return;
            }
        }
        slot.Mission = mission;
    }
}
