/*
 * Exercises mission slots, their linear and repeatable generators, acquisition objectives,
 * completion, collecting, skipping, assistance spawns and persistence. Harness.start begins a
 * fresh game. Harness.restart starts again from what the previous session saved, which is how the
 * tests check that missions survive. The helpers read MissionManager slots, count factory world
 * objects by spawn source, and read an acquisition objective's counter. Completion listeners are
 * added after each start and record the force_skipped flag or the mission itself. Slots refill on
 * loot drops and on later frames, so tests often drop loot or run a frame before reading a slot.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class MissionTests
{
	static MissionManager Manager
	{
		get { return MonoBehaviourSingleton<MissionManager>.Instance; }
	}

	static Mission slot(int index)
	{
		// Returns null for an empty slot. An index past the manager's slots throws.
		return Manager.Slots[index].Mission;
	}

	static int spawned(SpawnSource source)
	{
		return MonoBehaviourSingleton<WorldObjectFactory>.Instance.WorldObjects.FindAll(x => x.SpawnSource == source).Count;
	}

	static int progress(Mission mission)
	{
		// The cast throws InvalidCastException unless the objective is an acquisition objective.
		return ((ObjectiveAcquisitionBase)mission.Objective).CurrentAcquisition;
	}

	[Fact]
	public void slots_fill_at_load_and_after_loot_linear_first_and_locked_slot_stays_empty()
	{
		Harness.start();
		// A fresh game has no mission before any loot. The first drop fills slot 0 with the linear
		// mission, while slot 1 stays locked and empty.
		Assert.Null(slot(0));
		Harness.drop("arcade_bear");
		Assert.Equal("linear_monkey_03", slot(0).UniqueGeneratorID);
		Assert.Null(slot(1));
		// The linear generator spawns its target. It shows up as one MissionAction world object
		// after a second of play.
		Assert.True(LinearMissionGeneratorArcadeMonkey03.Spawned);
		Harness.seconds(1f);
		Assert.Equal(1, spawned(SpawnSource.MissionAction));

		// A second session fills an empty slot at load, before any loot.
		Harness.start();
		// After restart, slot 0 is still empty until a frame passes, so the fill at load happens
		// on a later frame.
		Harness.restart();
		Assert.Null(slot(0));
		Harness.frames(1);
		Assert.Equal("linear_monkey_03", slot(0).UniqueGeneratorID);
		Assert.Null(slot(1));
		Harness.drop("arcade_cat");
		Harness.drop("arcade_bear");
		// The cat and the bear raise the player to the slot 2 unlock level, and the next fill
		// gives slot 1 the repeatable generator.
		Assert.Equal(Scene.MISSION_SLOT_2_UNLOCK_LEVEL, MonoBehaviourSingleton<Player>.Instance.Level);
		Assert.Equal("repeatable", slot(1).UniqueGeneratorID);
	}

	[Fact]
	public void debug_methods_skip_and_reset_the_linear_run()
	{
		Harness.start();
		Harness.drop("arcade_bear");
		Manager.debug_skip_linear_missions();
		// Skipping deactivates the first linear generator, and resetting makes it active again.
		Assert.False(Manager.LinearMissionGenerators[0].IsGeneratorActive);
		Manager.debug_reset_linear_missions();
		Assert.True(Manager.LinearMissionGenerators[0].IsGeneratorActive);

		// The run is offered again in this session once a slot is free.
		Manager.Slots[0].Mission = null;
		// Any drop refills a free slot, so the dog puts the linear mission back.
		Harness.drop("arcade_dog");
		Assert.Equal("linear_monkey_03", slot(0).UniqueGeneratorID);
	}

	[Fact]
	public void the_lowest_linear_priority_comes_first_whatever_order_the_generators_are_listed_in()
	{
		Harness.start();
		// This is a copy of the first generator with priority 2 and its own ID. on_setup runs
		// after its private fields are set. It is inserted at the front of the list to show that
		// list order does not decide which generator fills a slot.
		LinearMissionGenerator later = Object.Instantiate(Manager.LinearMissionGenerators[0]);
		Inspector.set(later, "m_priority", 2);
		Inspector.set(later, "m_unique_generator_id", "linear_later");
		later.on_setup();
		Manager.LinearMissionGenerators.Insert(0, later);

		Harness.drop("arcade_bear");
		Assert.Equal("linear_monkey_03", slot(0).UniqueGeneratorID);
		// A free slot takes the next priority.
		Manager.Slots[0].Mission = null;
		Harness.drop("arcade_dog");
		Assert.Equal("linear_later", slot(0).UniqueGeneratorID);
	}

	[Fact]
	public void objectives_count_their_own_loot_only()
	{
		Harness.start();
		// Every objective has target 99, so none completes during this test and each counter only
		// rises.
		PlayerResourceChangeData cost = new PlayerResourceChangeData(PlayerResourceType.CurrencyPremium, 1);
		ObjectiveAcquisitionBase any_loot = new ObjectiveAnyLoot("t", cost, 99);
		ObjectiveAcquisitionBase prize = new ObjectiveAnyPrize("t", cost, 99);
		ObjectiveAcquisitionBase capsule = new ObjectiveAnyCapsule("t", cost, 99);
		ObjectiveAcquisitionBase capsule_boost = new ObjectiveAnyCapsuleBoost("t", cost, 99);
		ObjectiveAcquisitionBase capsule_resource = new ObjectiveAnyCapsuleResource("t", cost, 99);
		ObjectiveAcquisitionBase line_a = new ObjectiveAnyLootFromPrizeLine("t", cost, 99, MachineType.Arcade, PrizeLineType.LineA);
		ObjectiveAcquisitionBase with_boost = new ObjectiveAnyLootWithAnyBoost("t", cost, 99);
		ObjectiveAcquisitionBase claw = new ObjectiveAnyClaw("t", cost, 99);
		ObjectiveAcquisitionBase bonus_level = new ObjectiveAnyPrizeLineBonusLevel("t", cost, 99);
		ObjectiveAcquisitionBase claw_proc = new ObjectiveClawProc("t", cost, 99);
		ObjectiveAcquisitionBase boost_limit = new ObjectiveBoostLimit("t", cost, 99);
		ObjectiveAcquisitionBase[] all = { any_loot, prize, capsule, capsule_boost, capsule_resource, line_a, with_boost, claw, bonus_level, claw_proc, boost_limit };

		Harness.drop("arcade_dog");
		Harness.drop("capsule_coins");
		Harness.drop("capsule_magnet");
		Harness.drop("arcade_bear");
		Harness.drop("capsule_claw");
		new GameObject("ClawBonus").AddComponent<ClawBonusBase>().proc();
		// Counts in array order: any loot 5 for the five drops, prize 2 for the dog and the bear,
		// line A 1 for the bear only, claw 1 for the claw capsule, claw proc 1 for the manual
		// proc, and bonus level 0 because no line level has been reached yet.
		Assert.Equal(new[] { 5, 2, 3, 1, 1, 1, 3, 1, 0, 1, 1 }, System.Array.ConvertAll(all, x => x.CurrentAcquisition));

		// Line A completes its first bonus level when bear and cat reach two each; the boost ends.
		Harness.drop("arcade_bear");
		Harness.drop("arcade_cat");
		Harness.drop("arcade_cat");
		// Waiting past the magnet's duration ends the boost. The incomplete boost-limit objective
		// falls back to 0, so it counts active boosts rather than keeping a total.
		Harness.seconds(Scene.MAGNET_BOOST_SECONDS + 1f);
		Assert.Equal(1, bonus_level.CurrentAcquisition);
		// Line A moves from 1 to 4 through the bear and the two cats.
		Assert.Equal(4, line_a.CurrentAcquisition);
		Assert.Equal(0, boost_limit.CurrentAcquisition);
	}

	[Fact]
	public void a_bonus_level_prize_is_final_only_for_the_objective_s_last_level()
	{
		Harness.start();
		// The objective needs two bonus levels.
		ObjectiveAnyPrizeLineBonusLevel objective = new ObjectiveAnyPrizeLineBonusLevel("t", new PlayerResourceChangeData(PlayerResourceType.CurrencyPremium, 1), 2);
		LootBase cat = GameHelperPC2.get_loot("arcade_cat");
		// The cat completes line A's first level (two each), but the objective needs two levels.
		Harness.drop("arcade_bear", 2);
		Harness.drop("arcade_cat");
		// With one cat and two bears, this cat would not complete the objective.
		Assert.False(objective.is_final_loot(cat));
		Harness.drop("arcade_cat");
		Harness.drop("arcade_bear", 2);
		Harness.drop("arcade_cat");
		Assert.Equal(1, objective.CurrentAcquisition);
		// With one level counted and the bears at 4, the next cat would fill the line's second
		// level and finish the objective, so it is final loot.
		Assert.True(objective.is_final_loot(cat));
	}

	[Fact]
	public void a_boost_limit_objective_restored_from_a_save_counts_and_stays_complete_when_the_boost_ends()
	{
		Harness.start();
		// Saved under the "Objective::" prefix in one session and rebuilt by the loading
		// constructor after the restart.
		new ObjectiveBoostLimit("t", new PlayerResourceChangeData(PlayerResourceType.CurrencyPremium, 1), 1).save("Objective::");
		Harness.restart();
		ObjectiveBoostLimit objective = new ObjectiveBoostLimit("Objective::");
		Harness.drop("capsule_magnet");
		Assert.Equal(1f, objective.Progress);
		Harness.seconds(Scene.MAGNET_BOOST_SECONDS + 1f);
		Assert.Empty(MonoBehaviourSingleton<BoostManager>.Instance.get_active_boosts());
		// A completed boost-limit objective keeps full progress after its boost ends, unlike the
		// incomplete one in the test above.
		Assert.Equal(1f, objective.Progress);
	}

	[Fact]
	public void objective_completes_the_mission_and_collecting_pays_and_refills()
	{
		Harness.start();
		List<bool> completed = new List<bool>();
		Mission.on_mission_complete_event += (m, force_skipped) => completed.Add(force_skipped);
		Harness.drop("arcade_bear");
		Mission linear = slot(0);
		Harness.drop("arcade_dog");
		// The dog counts toward the linear objective and the bear does not. Collecting is refused
		// while the mission is incomplete.
		Assert.Equal(1, progress(linear));
		Assert.False(linear.consume_rewards());
		Harness.drop("arcade_bear");
		Assert.Equal(1, progress(linear));
		Harness.drop("arcade_dog");
		Assert.True(linear.IsComplete);
		// A mission completed by play reports force_skipped as false, exactly once.
		Assert.Equal(new List<bool> { false }, completed);

		int coins = Harness.amount(PlayerResourceType.CurrencyPrimary);
		Assert.True(linear.consume_rewards());
		// Collecting pays the first reward in primary currency and empties the slot. A frame later
		// another generator fills it, and collecting the old mission again is refused.
		Assert.Equal(coins + ((RewardResource)linear.Rewards[0]).Amount, Harness.amount(PlayerResourceType.CurrencyPrimary));
		Assert.Null(slot(0));
		Harness.frames(1);
		Assert.NotNull(slot(0));
		Assert.NotEqual("linear_monkey_03", slot(0).UniqueGeneratorID);
		Assert.False(linear.consume_rewards());
	}

	[Fact]
	public void skipping_costs_the_remaining_share_and_is_refused_when_short()
	{
		Harness.start();
		List<bool> completed = new List<bool>();
		Mission.on_mission_complete_event += (m, force_skipped) => completed.Add(force_skipped);
		Harness.drop("arcade_bear");
		Mission linear = slot(0);
		int premium = Harness.amount(PlayerResourceType.CurrencyPremium);
		// With less premium than the full skip cost, the skip is refused, nothing is charged and
		// the mission stays open.
		Assert.True(premium < Scene.LINEAR_SKIP_COST);
		Assert.False(linear.skip());
		Assert.Equal(premium, Harness.amount(PlayerResourceType.CurrencyPremium));
		Assert.False(linear.IsComplete);

		Harness.drop("arcade_dog");
		Assert.True(linear.skip());
		// After one dog, the skip charges LINEAR_SKIP_COST / LINEAR_MISSION_AMOUNT in integer
		// division. It completes the mission with force_skipped set to true. A second skip returns
		// false.
		Assert.Equal(premium - Scene.LINEAR_SKIP_COST / Scene.LINEAR_MISSION_AMOUNT, Harness.amount(PlayerResourceType.CurrencyPremium));
		Assert.True(linear.IsComplete);
		Assert.Equal(new List<bool> { true }, completed);
		Assert.False(linear.skip());
	}

	[Fact]
	public void assistance_spawns_a_target_after_missed_grabs_up_to_its_maximum()
	{
		Harness.start();
		Harness.drop("arcade_bear");
		Harness.seconds(1f);
		// The loop runs one round past the maximum. Each round adds one grab fewer than the
		// threshold and sees no new spawn, then adds the last grab and sees one more spawn, until
		// the final round stays at ASSISTANCE_SPAWN_MAX.
		for (int spawn = 1; spawn <= Scene.ASSISTANCE_SPAWN_MAX + 1; spawn++)
		{
			Statistics.GrabAttempts += Scene.ASSISTANCE_GRAB_THRESHOLD - 1;
			Harness.seconds(1f);
			Assert.Equal(spawn - 1, spawned(SpawnSource.MissionAssistance));
			Statistics.GrabAttempts += 1;
			Harness.seconds(1f);
			Assert.Equal(Mathf.Min(spawn, Scene.ASSISTANCE_SPAWN_MAX), spawned(SpawnSource.MissionAssistance));
		}
		WorldObject assisted = MonoBehaviourSingleton<WorldObjectFactory>.Instance.WorldObjects.Find(x => x.SpawnSource == SpawnSource.MissionAssistance);
		// The assisted target is a prize from line B.
		Assert.Equal(PrizeLineType.LineB, ((LootPrize)assisted.LootReference).PrizeLineType);
	}

	[Fact]
	public void missions_in_slots_survive_a_save_and_a_new_start()
	{
		Harness.start();
		Harness.drop("arcade_bear");
		Harness.drop("arcade_dog");
		// The bear starts the linear mission, the dog brings it to progress 1, and the cat's
		// level-up opens slot 1 for the repeatable mission.
		Harness.drop("arcade_cat");
		Mission linear = slot(0);
		Mission repeatable = slot(1);
		Harness.restart();

		Assert.Equal("linear_monkey_03", slot(0).UniqueGeneratorID);
		Assert.Equal(1, progress(slot(0)));
		Assert.Equal(((RewardResource)linear.Rewards[0]).Amount, ((RewardResource)slot(0).Rewards[0]).Amount);
		Assert.Equal(repeatable.Objective.GetType(), slot(1).Objective.GetType());
		Assert.Equal(repeatable.Objective.SkipCost.ChangeAmount, slot(1).Objective.SkipCost.ChangeAmount);
		Assert.Equal(progress(repeatable), progress(slot(1)));
		Harness.drop("arcade_dog");
		// One more dog after the reload completes the restored linear mission.
		Assert.True(slot(0).IsComplete);

		// A complete mission comes back complete, and its rewards are still to collect.
		Harness.restart();
		int coins = Harness.amount(PlayerResourceType.CurrencyPrimary);
		Assert.True(slot(0).IsComplete);
		Assert.True(slot(0).consume_rewards());
		Assert.Equal(coins + ((RewardResource)linear.Rewards[0]).Amount, Harness.amount(PlayerResourceType.CurrencyPrimary));
	}

	[Fact]
	public void a_loaded_state_replaces_the_missions_in_play()
	{
		Harness.start();
		byte[] state = null;
		// Keeps the bytes of the game state that the save passes to this event.
		SaveSystem.on_save_game_state_finished_event += x => state = x;
		List<Mission> completed = new List<Mission>();
		Mission.on_mission_complete_event += (m, force_skipped) => completed.Add(m);
		Harness.drop("arcade_bear");
		MonoBehaviourSingleton<Main>.Instance.save_game();
		Mission before = slot(0);
		Harness.drop("arcade_dog");

		// Another state (a cloud save) is loaded: the slot's mission is the saved one, and the one
		// it replaced no longer completes.
		SaveSystem.load_game_state(state);
		Assert.NotSame(before, slot(0));
		Assert.Equal(0, progress(slot(0)));
		Harness.drop("arcade_dog");
		// The replaced mission already had one dog and would have completed on the second one.
		// Because it is no longer in play, no completion is raised, and the loaded mission starts
		// again from 0.
		Assert.Empty(completed);
	}
}
