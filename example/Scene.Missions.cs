// Scene data of the missions, as the Inspector holds it: two slots, a linear mission that brings
// the Arcade's third monkey, a priority and a normal repeatable generator; commands to skip a
// slot's mission and to collect its rewards.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// The second mission slot opens at level 2; the first at level 1.
	/// </summary>
	public const int MISSION_SLOT_2_UNLOCK_LEVEL = 2;
	/// <summary>
	/// The linear mission asks for 2 loot from Arcade's line B, and skipping it costs 8 premium.
	/// </summary>
	public const int LINEAR_MISSION_AMOUNT = 2;
	public const int LINEAR_SKIP_COST = 8;
	/// <summary>
	/// Both assistance values are given to every mission generator through mission_generator.
	/// </summary>
	public const int ASSISTANCE_GRAB_THRESHOLD = 3;
	public const int ASSISTANCE_SPAWN_MAX = 2;

	/// <summary>
	/// Every skip cost is paid in premium currency.
	/// </summary>
	static PlayerResourceChangeData skip_cost(int premium)
	{
		return new PlayerResourceChangeData(PlayerResourceType.CurrencyPremium, premium);
	}

	/// <summary>
	/// Amount base + level, rounded up to whole loot, no random range.
	/// </summary>
	static ScalingObjectiveData scaling_objective(float base_value)
	{
		// Base 1 is used for the loot objectives, base 0 for the capsule and claw ones.
		return new ScalingObjectiveData { base_value = base_value, level_multipilier = 1f, level_exponent = 1f, value_range = 0f, ceiling_multiple = 1 };
	}

	/// <summary>
	/// The common fields are set first and the type's own field pairs afterwards in a second set
	/// call.
	/// </summary>
	static T objective_generator<T>(string id, int skip, float cooldown_hours, params object[] fields) where T : ObjectiveGeneratorBase, new()
	{
		T generator = set(new T(), "m_unique_id", id, "m_base_skip_cost", skip_cost(skip), "m_cooldown_hours", cooldown_hours);
		set(generator, fields);
		return generator;
	}

	/// <summary>
	/// Each reward is a scaled resource reward under the generator's transform, value exponent 1
	/// and ceiling multiple 5, with the id as both object name and generator id.
	/// </summary>
	static void reward_scaling(Transform parent, string id, PlayerResourceType type, float base_value, float per_level)
	{
		RewardGeneratorResourceScaling generator = set(new RewardGeneratorResourceScaling(), "m_unique_id", id, "m_resource_type", type,
			"m_scaling_data", new ScalingRewardData { base_value = base_value, level_multipilier = per_level, level_exponent = 1f, value_exponent = 1f, ceiling_multiple = 5 });
		make<RewardGeneratorResourceScalingComponent>(id, parent, "m_generator", generator);
	}

	static T mission_generator<T>(string id, Transform parent) where T : MissionGenerator
	{
		return make<T>(id, parent, "m_unique_generator_id", id, "m_assistance_grab_threshold", ASSISTANCE_GRAB_THRESHOLD, "m_assistance_spawn_max", ASSISTANCE_SPAWN_MAX);
	}

	static partial void build_missions()
	{
		// MissionManager is added to this root only at the end, after every generator exists under
		// it; it gets the two repeatable generators in fields, while the linear generator is only
		// a child of the root.
		GameObject root = new GameObject("MissionManager");
		Transform parent = root.transform;

		// The linear mission: collect from the Arcade's line B, whose monkey its action drops in.
		LinearMissionGeneratorArcadeMonkey03 linear = set(mission_generator<LinearMissionGeneratorArcadeMonkey03>("linear_monkey_03", parent), "m_priority", 1);
		// Skip cost 8 and no cooldown.
		make<ObjectiveGeneratorAnyLootFromPrizeLineComponent>("ArcadeLineB", linear.transform, "m_generator", objective_generator<ObjectiveGeneratorAnyLootFromPrizeLine>(
			"arcade_line_b", LINEAR_SKIP_COST, 0f, "m_machine_type", MachineType.Arcade, "m_prize_line_type", PrizeLineType.LineB, "m_amount", LINEAR_MISSION_AMOUNT));
		make<MissionGenerationActionSpawnLoot>("SpawnMonkey", linear.transform, "m_action", set(new GameActionSpawnLoot(), "m_loot_id", "arcade_monkey_03"));
		reward_scaling(linear.transform, "linear_coins", PlayerResourceType.CurrencyPrimary, 20f, 5f);

		// The priority generator: a prize line of the highest machine, once a day.
		RepeatableMissionGenerator priority = mission_generator<RepeatableMissionGenerator>("priority", parent);
		// The priority objective rests 24 hours once done and costs 6 premium to skip; its rewards
		// are scaled gems and the cat.
		make<ObjectiveGeneratorAnyLootFromPrizeLineScalingComponent>("PrizeLine", priority.transform, "m_generator", objective_generator<ObjectiveGeneratorAnyLootFromPrizeLineScaling>(
			"prize_line_scaling", 6, 24f, "m_scaling_data", scaling_objective(1f)));
		reward_scaling(priority.transform, "priority_gems", PlayerResourceType.CurrencyPremium, 2f, 1f);
		make<RewardGeneratorLootComponent>("priority_cat", priority.transform, "m_generator", set(new RewardGeneratorLoot(), "m_unique_id", "priority_cat", "m_loot_id", "arcade_cat"));

		// The normal generator: loot and capsules of every kind, each resting an hour once done.
		RepeatableMissionGenerator repeatable = mission_generator<RepeatableMissionGenerator>("repeatable", parent);
		Transform r = repeatable.transform;
		// Every normal objective costs 4 premium to skip.
		make<ObjectiveGeneratorAnyLootComponent>("AnyLoot", r, "m_generator", objective_generator<ObjectiveGeneratorAnyLoot>("any_loot", 4, 1f, "m_scaling_data", scaling_objective(1f)));
		make<ObjectiveGeneratorAnyCapsuleComponent>("AnyCapsule", r, "m_generator", objective_generator<ObjectiveGeneratorAnyCapsule>("any_capsule", 4, 1f, "m_scaling_data", scaling_objective(0f)));
		make<ObjectiveGeneratorAnyCapsuleBoostComponent>("AnyCapsuleBoost", r, "m_generator", objective_generator<ObjectiveGeneratorAnyCapsuleBoost>("any_capsule_boost", 4, 1f, "m_scaling_data", scaling_objective(0f)));
		make<ObjectiveGeneratorAnyCapsuleResourceComponent>("AnyCapsuleResource", r, "m_generator", objective_generator<ObjectiveGeneratorAnyCapsuleResource>("any_capsule_resource", 4, 1f, "m_scaling_data", scaling_objective(0f)));
		make<ObjectiveGeneratorAnyClawComponent>("AnyClaw", r, "m_generator", objective_generator<ObjectiveGeneratorAnyClaw>("any_claw", 4, 1f, "m_scaling_data", scaling_objective(0f)));
		reward_scaling(r, "repeatable_coins", PlayerResourceType.CurrencyPrimary, 10f, 5f);

		set(root.AddComponent<MissionManager>(), "m_slots", new List<MissionSlot> { set(new MissionSlot(), "m_unlock_level", 1), set(new MissionSlot(), "m_unlock_level", MISSION_SLOT_2_UNLOCK_LEVEL) },
			"m_priority_repeatable_mission_generator", priority, "m_repeatable_mission_generator", repeatable);
	}

	static MissionSlot mission_slot(string[] words)
	{
		List<MissionSlot> slots = MonoBehaviourSingleton<MissionManager>.Instance.Slots;
		// Slots are numbered from 1 for the player: "skip 2" gives index 1; no argument means slot
		// 1, and 0 or 3 give null.
		int index = Program.arg(words, 1, 1) - 1;
		return index >= 0 && index < slots.Count ? slots[index] : null;
	}

	static partial void add_missions_commands(Dictionary<string, Action<string[]>> commands)
	{
		// The mission buttons: skip pays the remaining share of the skip cost; collect takes the
		// rewards of a complete mission, and the slot refills on the next frame.
		commands["skip"] = words =>
		{
			MissionSlot slot = mission_slot(words);
			if (slot == null || slot.Mission == null)
			{
				Console.WriteLine("no mission in slot " + Program.arg(words, 1, 1));
				return;
			}
			// The cost is read before skip so the same value is printed whether the skip goes
			// through or not.
			PlayerResourceChangeData cost = slot.Mission.Objective.SkipCost;
			Console.WriteLine(slot.Mission.skip() ? "skipped for " + StringDefinitions.build_string(cost.ResourceType, cost.ChangeAmount) :
				"skip refused (costs " + StringDefinitions.build_string(cost.ResourceType, cost.ChangeAmount) + ")");
		};
		commands["collect"] = words =>
		{
			MissionSlot slot = mission_slot(words);
			if (slot == null || slot.Mission == null)
			{
				Console.WriteLine("no mission in slot " + Program.arg(words, 1, 1));
				return;
			}
			// The mission is kept in a local so its rewards can still be printed after the frame
			// that refills the slot.
			Mission mission = slot.Mission;
			// False means the mission was not complete, and no frame runs.
			if (!mission.consume_rewards())
			{
				Console.WriteLine("mission not complete");
				return;
			}
			EngineHost.step(Program.FRAME_TIME);
			Console.WriteLine("collected " + string.Join(", ", mission.Rewards.ConvertAll(describe)));
		};
	}

	static partial void print_missions_state(TextWriter w)
	{
		List<MissionSlot> slots = MonoBehaviourSingleton<MissionManager>.Instance.Slots;
		for (int i = 0; i < slots.Count; i++)
		{
			Mission mission = slots[i].Mission;
			// A locked slot shows its unlock level, an empty one "empty"; otherwise the objective,
			// its machine and line when it has one, the skip cost or "complete", and the rewards.
			string text = !slots[i].IsUnlocked ? "locked until level " + slots[i].UnlockLevel : mission == null ? "empty" :
				mission.UniqueGeneratorID + ": " + StringDefinitions.build_description(mission.Objective) + describe_target(mission.Objective) +
				(mission.IsComplete ? ", complete" : ", skip " + StringDefinitions.build_string(mission.Objective.SkipCost.ResourceType, mission.Objective.SkipCost.ChangeAmount)) +
				", rewards " + string.Join(", ", mission.Rewards.ConvertAll(describe));
			w.WriteLine("mission slot " + (i + 1) + ": " + text);
		}
	}

	static string describe_target(ObjectiveBase objective)
	{
		// Only prize-line objectives name a machine and line; any other objective adds nothing.
		ObjectiveAnyLootFromPrizeLine line = objective as ObjectiveAnyLootFromPrizeLine;
		return line == null ? "" : " (" + line.MachineType + "/" + line.PrizeLineType + ")";
	}
}
