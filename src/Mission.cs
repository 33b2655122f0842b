/*
 * Tracks one mission from creation or loading through completion and reward payout. Both
 * constructors end in setup, which for an incomplete mission starts assistance and subscribes to
 * the static objective-progress event. The listener marks completion when its objective reaches
 * progress 1, unsubscribes and raises on_mission_complete_event. save writes the keys the save-key
 * constructor reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One objective with its rewards. It completes when the objective reaches progress 1 (a skip
/// included); its rewards can then be consumed once, which frees its slot.
/// </summary>
public class Mission
{
	public static event Action<Mission, bool> on_mission_complete_event;
	public static event Action<Mission> on_mission_rewards_consumed_event;

	public string UniqueGeneratorID { get; private set; }
	public ObjectiveBase Objective { get; private set; }
	public List<RewardBase> Rewards { get; private set; }
	public MissionAssistance Assistance { get; private set; }
	public bool IsComplete { get; private set; }
	public bool RewardsConsumed { get; private set; }

	public Mission(string unique_generator_id, ObjectiveBase objective, List<RewardBase> rewards, MissionAssistanceData assistance_data)
	{
		UniqueGeneratorID = unique_generator_id;
		Objective = objective;
		Rewards = rewards;
		Assistance = new MissionAssistance(assistance_data);
		setup();
	}

	public Mission(string save_key)
	{
		UniqueGeneratorID = SaveSystem.get_string(save_key + "GeneratorID");
		IsComplete = SaveSystem.get_bool(save_key + "IsComplete");
		Objective = load_objective(save_key + "Objective::");
		Rewards = new List<RewardBase>();
		// Keys are the save_key prefix plus a fixed suffix matching save; with prefix "M::" the
		// first reward is read from "M::Reward[0]::".
		int reward_count = SaveSystem.get_int(save_key + "RewardCount");
		for (int i = 0; i < reward_count; i++)
		{
			RewardBase reward = LoadHelper.load_reward(save_key + "Reward[" + i + "]::");
			// A reward with no saved type loads as null and is dropped, so Rewards can hold fewer
			// than RewardCount entries.
			if (reward != null)
			{
				Rewards.Add(reward);
			}
		}
		Assistance = new MissionAssistance(save_key + "Assistance");
		setup();
	}

	private static ObjectiveBase load_objective(string save_key)
	{
		// The fallback ObjectiveType.Loot, used when no type is stored, matches no case and so
		// also yields ObjectiveAnyLoot.
		switch (SaveSystem.get_enum<ObjectiveType>(ObjectiveBase.get_objective_type_save_key(save_key), ObjectiveType.Loot))
		{
			case ObjectiveType.AnyCapsule: return new ObjectiveAnyCapsule(save_key);
			case ObjectiveType.AnyCapsuleBoost: return new ObjectiveAnyCapsuleBoost(save_key);
			case ObjectiveType.AnyCapsuleResource: return new ObjectiveAnyCapsuleResource(save_key);
			case ObjectiveType.AnyClaw: return new ObjectiveAnyClaw(save_key);
			case ObjectiveType.AnyLootFromPrizeLine: return new ObjectiveAnyLootFromPrizeLine(save_key);
			case ObjectiveType.AnyLootWithAnyBoost: return new ObjectiveAnyLootWithAnyBoost(save_key);
			case ObjectiveType.AnyPrize: return new ObjectiveAnyPrize(save_key);
			case ObjectiveType.AnyPrizeLineBonusLevel: return new ObjectiveAnyPrizeLineBonusLevel(save_key);
			case ObjectiveType.BoostLimit: return new ObjectiveBoostLimit(save_key);
			case ObjectiveType.ClawProc: return new ObjectiveClawProc(save_key);
		}
		return new ObjectiveAnyLoot(save_key);
	}

	private void setup()
	{
		// A loaded mission that is already complete never subscribes, so it cannot raise
		// on_mission_complete_event again.
		if (!IsComplete)
		{
			Assistance.on_setup(Objective);
			ObjectiveBase.on_objective_progress_change_event += on_objective_progress_change_listener;
		}
	}

	private void on_objective_progress_change_listener(ObjectiveBase objective)
	{
		// The event is static and shared by all objectives, so the listener filters for its own
		// objective; progress is compared exactly with 1.
		if (objective == Objective && objective.Progress == 1f && !IsComplete)
		{
			IsComplete = true;
			ObjectiveBase.on_objective_progress_change_event -= on_objective_progress_change_listener;
			if (on_mission_complete_event != null)
			{
				on_mission_complete_event(this, objective.IsSkipping);
			}
		}
	}

	/// <summary>
	/// Stops listening, for a mission taken out of play (another saved state loaded).
	/// </summary>
	public void release()
	{
		ObjectiveBase.on_objective_progress_change_event -= on_objective_progress_change_listener;
		Assistance.release();
	}

	/// <summary>
	/// Skips the objective, paying its remaining share of the skip cost; false when refused.
	/// </summary>
	public bool skip()
	{
		if (IsComplete)
		{
			return false;
		}
		Objective.skip();
		// The result depends on the objective raising the progress event at 1 during skip;
		// otherwise IsComplete stays false and the skip reports refusal.
		return IsComplete;
	}

	/// <summary>
	/// Pays the rewards of a complete mission, once.
	/// </summary>
	public bool consume_rewards()
	{
		if (!IsComplete || RewardsConsumed)
		{
			return false;
		}
		// The flag is set before any reward activates, so a second call, even one from inside a
		// reward, returns false.
		RewardsConsumed = true;
		Rewards.ForEach(x => x.activate());
		if (on_mission_rewards_consumed_event != null)
		{
			on_mission_rewards_consumed_event(this);
		}
		return true;
	}

	public void save(string save_key)
	{
		SaveSystem.set_string(save_key + "GeneratorID", UniqueGeneratorID);
		SaveSystem.set_bool(save_key + "IsComplete", IsComplete);
		Objective.save(save_key + "Objective::");
		SaveSystem.set_int(save_key + "RewardCount", Rewards.Count);
		for (int i = 0; i < Rewards.Count; i++)
		{
			Rewards[i].save(save_key + "Reward[" + i + "]::");
		}
		Assistance.save(save_key + "Assistance");
	}
}
