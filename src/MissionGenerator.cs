/*
 * Base component for one mission source, keyed by its serialized unique ID. on_setup gathers
 * objective and reward generators from child components, applies mission source types to reward
 * components and subscribes to mission completion. A completed mission whose generator ID matches
 * raises a saved completion count and stamps a saved completion date. make_mission builds a
 * mission with rewards generated fresh from each reward generator. It also seeds assistance data
 * with the serialized threshold and maximum. The debug methods reset or fake this completion
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class MissionGenerator : MonoBehaviour
{
    [SerializeField]
    private string m_unique_generator_id;

    [SerializeField]
    private int m_assistance_grab_threshold;

    [SerializeField]
    private int m_assistance_spawn_max;

    public DateTime LastMissionCompleteDate
    {
        get
        {
            // A generator that has never completed a mission reads new DateTime(), which is
            // DateTime.MinValue.
            return SaveSystem.get_date(get_last_mission_complete_date_save_key(), new DateTime());
        }
        private set
        {
            SaveSystem.set_date(get_last_mission_complete_date_save_key(), value);
        }
    }

    public int NumMissionsCompleted
    {
        get
        {
            // Both saved values are keyed by UniqueGeneratorID, so generators that share an ID
            // share their counts and dates.
            return SaveSystem.get_int(get_num_mission_completed_save_key(), 0);
        }
        private set
        {
            SaveSystem.set_int(get_num_mission_completed_save_key(), value);
        }
    }

    public List<ObjectiveGeneratorBase> ObjectiveGenerators { get; private set; }

    public List<RewardGeneratorBase> RewardGenerators { get; private set; }

    public string UniqueGeneratorID
    {
        get
        {
            return m_unique_generator_id;
        }
    }

    public abstract bool IsGeneratorActive { get; }

    /// <summary>
    /// A mission of this generator with the objective, fresh rewards and its assistance settings.
    /// </summary>
    protected Mission make_mission(ObjectiveBase objective)
    {
        // GrabCount and SpawnCount start at 0, so a new mission gets the full SpawnMax spawns.
        MissionAssistanceData assistance = new MissionAssistanceData();
        assistance.GrabThreshold = m_assistance_grab_threshold;
        assistance.SpawnMax = m_assistance_spawn_max;
        // RewardGenerators is assigned only in on_setup, so this needs on_setup to have run first.
        return new Mission(UniqueGeneratorID, objective, RewardGenerators.ConvertAll(x => x.generate()), assistance);
    }

    public void debug_reset_completion_data()
    {
        NumMissionsCompleted = 0;
        LastMissionCompleteDate = DateTime.MinValue;
    }

    public void debug_reset_cooldowns()
    {
        ObjectiveGenerators.ForEach(delegate (ObjectiveGeneratorBase x)
        {
            x.LastCompleteDate = DateTime.MinValue;

        });
    }

    public void debug_skip()
    {
        // Sets the count to exactly 1 rather than adding to it, and dates the completion to the
        // projected network time.
        NumMissionsCompleted = 1;
        LastMissionCompleteDate = NetworkTime.ProjectedDate;
    }

    private string get_last_mission_complete_date_save_key()
    {
        // Example: the ID "Daily" gives the key "Mission[Daily]::CompleteDate".
        return "Mission[" + UniqueGeneratorID + "]::CompleteDate";
    }

    private string get_num_mission_completed_save_key()
    {
        return "Mission[" + UniqueGeneratorID + "]::Completed";
    }

    public virtual void on_load()
    {
    }

    private void on_mission_complete_listener(Mission mission, bool force_skipped)
    {
        // Every generator receives every completion, so the ID check limits counting to this
        // generator's own missions.
        if (mission.UniqueGeneratorID == UniqueGeneratorID)
        {
            NumMissionsCompleted = NumMissionsCompleted + 1;
            LastMissionCompleteDate = NetworkTime.ProjectedDate;
        }
    }

    public virtual void on_setup()
    {
        ObjectiveGenerators = GetComponentsInChildren<ObjectiveGeneratorBaseComponent>().Select(x => x.Generator).ToList();
        RewardGeneratorBaseComponent[] reward_generator_base_components = GetComponentsInChildren<RewardGeneratorBaseComponent>();
        RewardGenerators = reward_generator_base_components.Select(x => x.Generator).ToList();
        for (int i = 0; i < reward_generator_base_components.Length; i++)
        {
            // The cast applies to the component itself, not to its Generator.
            IMissionSource mission_source = reward_generator_base_components[i] as IMissionSource;
            if (mission_source != null)
            {
                mission_source.apply_mission_source_type();
            }
        }
        Mission.on_mission_complete_event += on_mission_complete_listener;
    }
}
