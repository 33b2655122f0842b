/*
 * Drives the game through the test harness to check three things: what a first start sets up, what
 * a restart reloads from that session's save, and how the length of a pause decides whether a
 * resume counts as a new login. Both tests sit in the xUnit "engine" collection, so they never run
 * in parallel with other engine tests.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class StartTests
{
	static PlayerResourceManager Resources { get { return MonoBehaviourSingleton<PlayerResourceManager>.Instance; } }

	[Fact]
	public void start_sets_up_the_systems_and_a_second_start_finds_what_the_first_saved()
	{
		Harness.start();
		Assert.True(Main.IsFirstSession);
		Assert.Equal(MachineType.Arcade, MachineManager.CurrentMachine.MachineType);
		Assert.NotNull(MonoBehaviourSingleton<Main>.Instance.MachineLogic);
		Assert.Equal(2, MonoBehaviourSingleton<WorldObjectFactory>.Instance.WorldObjects.Count);
		Assert.Equal(50, Resources.get_amount(PlayerResourceType.CurrencyPrimary));
		// Dropping an object changes saved state. Its effect is visible only through the totals
		// asserted after the restart.
		Scene.drop_into_bin(MonoBehaviourSingleton<WorldObjectFactory>.Instance.WorldObjects[0]);
		Harness.seconds(2f);
		// The objects are captured as UniqueID plus position after the two seconds of play, so the
		// restart must restore both the order and the placement.
		List<string> saved_objects = MonoBehaviourSingleton<WorldObjectFactory>.Instance.WorldObjects.ConvertAll(x => x.LootReference.UniqueID + x.Position);

		Harness.restart();
		Assert.False(Main.IsFirstSession);
		// The second session's login pays the first login slot on top of what was saved.
		RewardResource login = MonoBehaviourSingleton<LoginRewardManager>.Instance.LoginRewardSlots[0].Reward;
		// The expected totals are the saved 52 currency and 4 XP plus the first login slot when
		// its type matches. For example, a 10-currency reward expects 62 currency and 4 XP.
		int primary = 52 + (login.ResourceType == PlayerResourceType.CurrencyPrimary ? login.Amount : 0);
		int xp = 4 + (login.ResourceType == PlayerResourceType.XP ? login.Amount : 0);
		Assert.Equal(primary, Resources.get_amount(PlayerResourceType.CurrencyPrimary));
		Assert.Equal(xp, Resources.get_amount(PlayerResourceType.XP));
		Assert.Equal(1, MonoBehaviourSingleton<PrizeManager>.Instance.get_prizes(MachineType.Arcade, PrizeLineType.LineA, SortType.None).Find(x => x.UniqueID == "arcade_bear").PrizeCount);
		List<string> objects = MonoBehaviourSingleton<WorldObjectFactory>.Instance.WorldObjects.ConvertAll(x => x.LootReference.UniqueID + x.Position);
		Assert.Contains("arcade_cat" + new Vector3(3f, 1f, 3f), objects);
		Assert.Equal(saved_objects, objects);
		// The two seconds advanced before the restart carry over into the play time.
		Assert.InRange(Main.PlayTimeSeconds, 2f, 3f);
	}

	[Fact]
	public void resume_after_a_long_pause_is_a_new_login_and_a_short_one_is_not()
	{
		Harness.start();
		int logins = 0;
		// The handler is added after start, so only the logins raised by the resumes below are
		// counted.
		Main.on_login_event += () => logins++;
		EngineHost.pause();
		// This 60-second pause passes only while NEW_SESSION_PAUSE_SECONDS is above 60.
		EngineHost.sleep(60f);
		EngineHost.resume();
		Assert.Equal(0, logins);
		EngineHost.pause();
		EngineHost.sleep(SessionManager.NEW_SESSION_PAUSE_SECONDS + 1f);
		EngineHost.resume();
		Assert.Equal(1, logins);
	}
}
