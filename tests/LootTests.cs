/*
 * Drives loot acquisition through the shared Harness and checks its effects on the game's
 * singletons. Each test calls Harness.start first, so counts, balances and levels begin from a
 * fresh game. Listeners on static events are added only after that start. Harness.drop puts named
 * loot in the bin, and Harness.frames and Harness.seconds advance time. The tests then read state
 * back through MonoBehaviourSingleton instances and GameHelperPC2 lookups by unique ID. The
 * "engine" collection keeps xUnit from running these tests in parallel with the other engine test
 * classes.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class LootTests
{
	/// <summary>
	/// Read from the singleton on every access rather than stored, so each use sees whichever
	/// instance is current at that moment.
	/// </summary>
	static PlayerResourceManager Resources { get { return MonoBehaviourSingleton<PlayerResourceManager>.Instance; } }
	static WorldObjectFactory Factory { get { return MonoBehaviourSingleton<WorldObjectFactory>.Instance; } }

	/// <summary>
	/// The cast throws InvalidCastException for loot that is not a prize, such as a capsule, so use
	/// this only with prize IDs.
	/// </summary>
	static LootPrize prize(string id)
	{
		return (LootPrize)GameHelperPC2.get_loot(id);
	}

	/// <summary>
	/// Unity names an instantiated copy after its prefab with "(Clone)" appended. This searches
	/// only the direct children of MachineLogic and returns null when no child matches.
	/// </summary>
	static ParticleSystem effect(string name)
	{
		foreach (Transform child in MonoBehaviourSingleton<Main>.Instance.MachineLogic.transform)
		{
			if (child.name == name + "(Clone)")
			{
				return child.GetComponent<ParticleSystem>();
			}
		}
		return null;
	}

	[Fact]
	public void prize_in_the_bin_pays_counts_raises_its_event_and_plays_its_effect_and_can_level_up()
	{
		Harness.start();
		List<string> acquired = new List<string>();
		List<int> levels = new List<int>();
		// The ID, acquisition type and reward count go into one string, so a single list
		// comparison checks all three for each acquisition.
		LootBase.on_loot_acquired_event += data => acquired.Add(data.loot.UniqueID + " " + data.acquisition_type + " " + data.rewards.Count);
		Player.on_level_increased_event += level => levels.Add(level);
		StringWriter log = Harness.capture_log();

		Harness.drop("arcade_bear");
		Assert.Equal(new List<string> { "arcade_bear ClawGrab 2" }, acquired);
		Assert.Equal(1, prize("arcade_bear").PrizeCount);
		// After one bear the player holds 4 XP and 52 primary currency.
		Assert.Equal(4, Resources.get_amount(PlayerResourceType.XP));
		Assert.Equal(52, Resources.get_amount(PlayerResourceType.CurrencyPrimary));
		Assert.Contains("Sound: BinItemAcquired", log.ToString());
		Assert.True(effect("CollectedFx").isPlaying);
		// A plain prize plays only the normal bin sound. The rare sound and effect appear only
		// once the cat lands.
		Assert.DoesNotContain("Sound: BinRareItemAcquired", log.ToString());

		Harness.drop("arcade_cat");
		Assert.Contains("Sound: BinRareItemAcquired", log.ToString());
		Assert.True(effect("RareCollectedFx").isPlaying);
		// The cat's XP lifts the player to level 2, and the level event fires once, carrying 2.
		Assert.Equal(new List<int> { 2 }, levels);
		Assert.Equal(2, MonoBehaviourSingleton<Player>.Instance.Level);
		// At level 2, 12 XP is 0.1 of the way to the next level, compared to three decimal places.
		Assert.Equal(0.1f, MonoBehaviourSingleton<Player>.Instance.get_progress_from_xp(12), 3);
	}

	[Fact]
	public void selling_pays_per_prize_and_selling_more_than_held_changes_nothing()
	{
		Harness.start();
		Harness.drop("arcade_cat", 2);
		int primary = Resources.get_amount(PlayerResourceType.CurrencyPrimary);
		// Asking to sell 3 while holding 2 returns false, and both the count and the currency stay
		// as they were.
		Assert.False(prize("arcade_cat").sell_prize(3));
		Assert.Equal(2, prize("arcade_cat").PrizeCount);
		Assert.Equal(primary, Resources.get_amount(PlayerResourceType.CurrencyPrimary));
		Assert.True(prize("arcade_cat").sell_prize(2));
		Assert.Equal(0, prize("arcade_cat").PrizeCount);
		// Each cat sells for 9, so two cats pay 18.
		Assert.Equal(primary + 2 * 9, Resources.get_amount(PlayerResourceType.CurrencyPrimary));
	}

	[Fact]
	public void the_prize_that_fills_a_line_levels_it_up_until_it_is_maxed()
	{
		Harness.start();
		PrizeLine line = MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_line(MachineType.Arcade, PrizeLineType.LineA);
		List<PrizeLine> completed = new List<PrizeLine>();
		PrizeLine.on_prize_line_complete_event += (prize_line, type) => completed.Add(prize_line);
		// Line A levels up when bear and cat counts both reach the threshold. Two bears and one
		// cat leave it at level 0, and the second cat brings it to level 1.
		Harness.drop("arcade_bear", 2);
		Harness.drop("arcade_cat", 1);
		Assert.Equal(0, line.Level);
		Harness.drop("arcade_cat", 1);
		Assert.Equal(1, line.Level);
		Assert.Equal(new List<PrizeLine> { line }, completed);
		// After level 1 the cat's threshold rises to 4. Two more of each reach 4 and 4, which
		// gives level 2, the maximum.
		Assert.Equal(4, prize("arcade_cat").CurrentBonusLevelThreshold);
		Harness.drop("arcade_bear", 2);
		Harness.drop("arcade_cat", 2);
		Assert.Equal(2, line.Level);
		Assert.True(line.IsMaxed);
		// Once the line is maxed, further cats raise no more completion events. Line B, which got
		// no drops, stays unmaxed.
		Harness.drop("arcade_cat", 5);
		Assert.Equal(2, completed.Count);
		Assert.False(MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_line(MachineType.Arcade, PrizeLineType.LineB).IsMaxed);
	}

	[Fact]
	public void machines_unlock_by_level_and_never_without_a_resource_id()
	{
		Harness.start();
		MachineManager machines = MonoBehaviourSingleton<MachineManager>.Instance;
		Machine boardwalk = machines.get_machine(MachineType.Boardwalk);
		Machine no_logic = new GameObject("NoLogic").AddComponent<Machine>();
		// A grab costs 1 on the Arcade, and 2 of CurrencyLimited on the Boardwalk.
		Assert.Equal(1, machines.get_machine(MachineType.Arcade).GrabAttemptCost.ChangeAmount);
		Assert.Equal(2, boardwalk.GrabAttemptCost.ChangeAmount);
		Assert.Equal(PlayerResourceType.CurrencyLimited, boardwalk.GrabAttemptCost.ResourceType);
		Assert.False(boardwalk.Unlocked);
		Assert.False(machines.is_machine_unlock_imminent());
		// The bare Machine made here never unlocks, whatever the player's XP.
		Assert.False(no_logic.Unlocked);

		// 10 XP makes a machine unlock imminent, and 30 in total unlocks the Boardwalk.
		Resources.add_amount(PlayerResourceType.XP, 10, PlayerResourceSource.Tutorial);
		Assert.True(machines.is_machine_unlock_imminent());
		Resources.add_amount(PlayerResourceType.XP, 20, PlayerResourceSource.Tutorial);
		Assert.True(boardwalk.Unlocked);
		Assert.False(no_logic.Unlocked);
		MonoBehaviourSingleton<Main>.Instance.setup_machine(boardwalk, false);
		// One frame is needed after setup_machine before the switch is visible. The factory then
		// holds only the Boardwalk's fish.
		Harness.frames(1);
		Assert.Equal(boardwalk, MachineManager.CurrentMachine);
		Assert.Equal(new List<string> { "boardwalk_fish" }, Factory.WorldObjects.ConvertAll(x => x.LootReference.UniqueID));
	}

	[Fact]
	public void a_level_blocker_zeroes_utility_while_its_comparison_holds()
	{
		Harness.start();
		LootBase fish = GameHelperPC2.get_loot("boardwalk_fish");
		// The fish's utility is 0 below 30 XP and 3 once 30 XP is reached.
		Assert.Equal(0f, fish.Utility);
		Resources.add_amount(PlayerResourceType.XP, 30, PlayerResourceSource.Tutorial);
		Assert.Equal(3f, fish.Utility);
		// The Arcade's third monkey stays blocked until its linear mission has brought it in.
		Assert.Equal(0f, GameHelperPC2.get_loot("arcade_monkey_03").Utility);
	}

	[Fact]
	public void world_objects_highlight_under_the_targeter_and_count_grabs_only_while_active()
	{
		Harness.start();
		// Indexes 0 and 1 depend on the order in which the factory spawns the starting objects.
		WorldObject bear = Factory.WorldObjects[0];
		WorldObject cat = Factory.WorldObjects[1];
		Scene.Targeter.transform.position = bear.Position;
		// Targeting is recomputed on a frame, so the targeter has to move before a frame runs.
		Harness.frames(1);
		Assert.True(bear.IsTargeted);
		Assert.False(cat.IsTargeted);
		Scene.Targeter.transform.position = new Vector3(100f, 0f, 100f);
		Harness.frames(1);
		Assert.False(bear.IsTargeted);

		cat.gameObject.SetActive(false);
		// Only active world objects count grabs. The bear counts both of the new attempts, while
		// the deactivated cat counts none.
		Statistics.GrabAttempts += 2;
		Assert.Equal(2, bear.GrabsElapsed);
		Assert.Equal(0, cat.GrabsElapsed);
		Assert.True(MonoBehaviourSingleton<Main>.Instance.MachineLogic.is_above_bin(Scene.BIN_POSITION));
		Assert.False(MonoBehaviourSingleton<Main>.Instance.MachineLogic.is_above_bin(bear.Position));
	}

	[Fact]
	public void queued_loot_drops_into_the_spawn_area_one_interval_later()
	{
		Harness.start();
		LootBase dog = GameHelperPC2.get_loot("arcade_dog");
		int before = Factory.WorldObjects.Count;
		// Spawning queues the loot instead of placing it. The object appears only after 0.6
		// seconds have run, at x and z inside 0 to 4.
		Factory.spawn(dog, SpawnSource.MissionAssistance, false);
		Assert.True(Factory.is_loot_queued(dog));
		Assert.Equal(before, Factory.WorldObjects.Count);
		Harness.seconds(0.6f);
		Assert.False(Factory.is_loot_queued(dog));
		WorldObject spawned = Factory.WorldObjects[before];
		Assert.Equal(dog, spawned.LootReference);
		Assert.Equal(SpawnSource.MissionAssistance, spawned.SpawnSource);
		Assert.InRange(spawned.Position.x, 0f, 4f);
		Assert.InRange(spawned.Position.z, 0f, 4f);
	}
}
