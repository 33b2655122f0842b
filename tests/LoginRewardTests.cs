using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

// Login rewards of the example scene's five slots over program starts. The manager reads the local
// date, so a later day is made by moving the saved last check-in date back before a new start.
[Collection("engine")]
public class LoginRewardTests
{
	const string LAST_CHECK_IN_SAVE_KEY = "LoginRewardManager::LastCheckIn";

	static LoginRewardManager Manager
	{
		get { return MonoBehaviourSingleton<LoginRewardManager>.Instance; }
	}

	static List<bool> paid()
	{
		return Manager.LoginRewardSlots.ConvertAll(x => x.IsComplete);
	}

	static List<string> slots()
	{
		return Manager.LoginRewardSlots.ConvertAll(x => x.IsComplete + " " + x.Reward.ResourceType + " " + x.Reward.Amount + " " + x.Reward.Source);
	}

	// A new start days after the last check-in: the game saves, the saved date is moved back and
	// read again (so the quit's save keeps it), then the program starts again.
	static void start_days_later(int days)
	{
		MonoBehaviourSingleton<Main>.Instance.save_game();
		SaveSystem.set_date(LAST_CHECK_IN_SAVE_KEY, SaveSystem.get_date(LAST_CHECK_IN_SAVE_KEY, default(DateTime)).AddDays(-days));
		Manager.load();
		Harness.restart();
	}

	[Fact]
	public void first_session_pays_nothing_the_next_pays_slot_0_and_each_next_day_the_next_slot()
	{
		Harness.start();
		int coins = Harness.amount(PlayerResourceType.CurrencyPrimary);
		Assert.Equal(new List<bool> { false, false, false, false, false }, paid());
		Assert.Equal(default(DateTime), Manager.LastCheckInDate);

		Harness.restart();
		Assert.Equal(new List<bool> { true, false, false, false, false }, paid());
		Assert.Equal(coins + Manager.LoginRewardSlots[0].Reward.Amount, Harness.amount(PlayerResourceType.CurrencyPrimary));
		Assert.Equal(PlayerResourceSource.Login, Manager.LoginRewardSlots[0].Reward.Source);
		Assert.Equal(DateTime.Now.Date, Manager.LastCheckInDate);

		// A second start the same day pays nothing; slots, their rewards and the date are kept.
		int limited = Harness.amount(PlayerResourceType.CurrencyLimited);
		List<string> saved_slots = slots();
		DateTime check_in = Manager.LastCheckInDate;
		Harness.restart();
		Assert.Equal(new List<bool> { true, false, false, false, false }, paid());
		Assert.Equal(limited, Harness.amount(PlayerResourceType.CurrencyLimited));
		Assert.Equal(saved_slots, slots());
		Assert.Equal(check_in, Manager.LastCheckInDate);

		start_days_later(1);
		Assert.Equal(new List<bool> { true, true, false, false, false }, paid());
		Assert.Equal(limited + Manager.LoginRewardSlots[1].Reward.Amount, Harness.amount(PlayerResourceType.CurrencyLimited));
		Assert.Equal(DateTime.Now.Date, Manager.LastCheckInDate);
	}

	[Fact]
	public void a_skipped_day_starts_the_run_again_and_the_run_wraps_after_the_last_slot()
	{
		Harness.start();
		Harness.restart();
		start_days_later(1);
		Assert.Equal(new List<bool> { true, true, false, false, false }, paid());

		start_days_later(2);
		Assert.Equal(new List<bool> { true, false, false, false, false }, paid());

		for (int day = 1; day < 5; day++)
		{
			start_days_later(1);
		}
		Assert.Equal(new List<bool> { true, true, true, true, true }, paid());
		int premium = Harness.amount(PlayerResourceType.CurrencyPremium);
		int coins = Harness.amount(PlayerResourceType.CurrencyPrimary);
		start_days_later(1);
		Assert.Equal(new List<bool> { true, false, false, false, false }, paid());
		Assert.Equal(premium, Harness.amount(PlayerResourceType.CurrencyPremium));
		Assert.Equal(coins + Manager.LoginRewardSlots[0].Reward.Amount, Harness.amount(PlayerResourceType.CurrencyPrimary));
	}
}
