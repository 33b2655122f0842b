/*
 * Spawns extra target loot for a loot objective once the player has made enough grab attempts
 * without the objective moving. on_setup binds an objective and, only for an ILootObjective with
 * spawns left, subscribes to grab-attempt and objective-progress events; release unsubscribes
 * both. Grab deltas build up in the shared MissionAssistanceData. Reaching GrabThreshold spawns a
 * random matching prize or capsule and restarts the count. Any progress on the bound objective
 * also restarts the count, and full progress or reaching SpawnMax releases. The counters persist
 * through save and load under a caller-supplied key.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MissionAssistance
{
    private MissionAssistanceData m_data;
    private ILootObjective m_loot_objective;
    private ObjectiveBase m_objective_base;

    public MissionAssistance(MissionAssistanceData data)
    {
        m_data = data;
    }

    public MissionAssistance(string save_key)
    {
        load(save_key);
    }

    /// <summary>
    /// Runs only while subscribed, so m_loot_objective is non-null here. Example: with
    /// GrabThreshold 5 and GrabCount 4, a delta of 1 makes 5 and triggers a spawn attempt. If no
    /// target is found, or the pick is already queued, GrabCount stays at or above the threshold,
    /// so the next grab attempt tries again.
    /// </summary>
    private void increment_grab_count(int delta)
    {
        m_data.GrabCount += delta;
        if (m_data.GrabCount >= m_data.GrabThreshold)
        {
            List<LootBase> target_loot_choices = new List<LootBase>(MonoBehaviourSingleton<PrizeManager>.Instance.get_current_prizes().FindAll(x => m_loot_objective.is_target(x)).Select(x => x as LootBase));
            // Capsules whose Utility is 0 are left out even when they match the objective.
            target_loot_choices.AddRange(MonoBehaviourSingleton<CapsuleManager>.Instance.get_current_capsules().FindAll(x => x.Utility != 0f && m_loot_objective.is_target(x)).Select(x => x as LootBase));
            if (target_loot_choices.Count == 0)
            {
                Debug.LogWarning("Unable to select target loot for assistance, Objective: " + StringDefinitions.build_description(m_objective_base));
            }
            else
            {
                LootBase target_loot = GameHelper.get_random_entry(target_loot_choices);
                // The random pick can land on loot already queued; no other candidate is tried in
                // that call.
                if (MonoBehaviourSingleton<WorldObjectFactory>.Instance.is_loot_queued(target_loot) == false)
                {
                    MonoBehaviourSingleton<WorldObjectFactory>.Instance.spawn(target_loot, SpawnSource.MissionAssistance, false);
                    m_data.GrabCount = 0;
                    m_data.SpawnCount++;
                    // Example: with SpawnMax 2, the second successful spawn stops all further
                    // assistance for this objective.
                    if (m_data.SpawnCount >= m_data.SpawnMax)
                    {
                        release();
                    }
                }
            }
        }
    }

    private void load(string save_key)
    {
        m_data = new MissionAssistanceData();
        m_data.load(save_key);
    }

    private void on_grab_attempts_changed_listener(int delta)
    {
        increment_grab_count(delta);
    }

    /// <summary>
    /// Every objective raises this event, so only changes to the bound objective count.
    /// </summary>
    private void on_objective_progress_change_listener(ObjectiveBase objective)
    {
        if (objective == m_objective_base)
        {
            m_data.GrabCount = 0;
            // Release needs Progress to equal exactly 1f; any smaller progress only resets the
            // grab count.
            if (m_objective_base.Progress == 1f)
            {
                release();
            }
        }
    }

    public void on_setup(ObjectiveBase objective)
    {
        m_objective_base = objective;
        m_loot_objective = m_objective_base as ILootObjective;
        if (m_loot_objective != null)
        {
            // Data loaded with SpawnCount already at SpawnMax (including both 0) subscribes
            // nothing, so no assistance runs.
            if (m_data.SpawnCount < m_data.SpawnMax)
            {
                ObjectiveBase.on_objective_progress_change_event += on_objective_progress_change_listener;
                Statistics.on_grab_attempts_changed_event += on_grab_attempts_changed_listener;
            }
        }
    }

    /// <summary>
    /// Removing a handler that was never added leaves a C# event unchanged, so repeated calls or
    /// calls before on_setup do nothing extra.
    /// </summary>
    public void release()
    {
        ObjectiveBase.on_objective_progress_change_event -= on_objective_progress_change_listener;
        Statistics.on_grab_attempts_changed_event -= on_grab_attempts_changed_listener;
    }

    public void save(string save_key)
    {
        m_data.save(save_key);
    }
}
