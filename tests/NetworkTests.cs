using System;
using System.Collections;
using System.Collections.Generic;
using CyleBex;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

// Network state, network time and the CyleBex timers. The date comes from the NTP server on this
// machine (stubs/Ntp/start.sh, started by .ci/run or by the scene), so these wait on real time.
[Collection("engine")]
public class NetworkTests
{
	static void resume()
	{
		EngineHost.pause();
		EngineHost.resume();
	}

	// Online, with the connection test and any query of the start answered (a query asked while
	// another runs is not made).
	static void settle()
	{
		Assert.True(Harness.run_until(() => NetworkStateManager.isConnected));
		Scene.run_real_time(0.6);
	}

	// The manager in the scene is online before Main starts the network time, which then queries
	// the date.
	static void start_online()
	{
		Harness.start();
		Assert.True(Harness.run_until(() => NetworkTime.IsLoginDateSet));
	}

	// Each start puts the game's statics back as a new process has them, so listeners are added
	// after the start they listen in.
	[Fact]
	public void connection_test_goes_online_and_tells_each_change_once()
	{
		Harness.start();
		List<bool> changes = new List<bool>();
		NetworkStateManager.OnConnectedEvent += changes.Add;
		Assert.True(Harness.run_until(() => NetworkStateManager.isConnected));
		resume();
		resume();
		Assert.Equal(new[] { true }, changes);
	}

	[Fact]
	public void date_query_confirms_and_projects_the_server_date_and_refuses_an_earlier_one()
	{
		start_online();
		settle();
		List<DateTime> dates = new List<DateTime>();
		NetworkStateManager.on_date_set_event += dates.Add;
		try
		{
			// Nothing serves NTP on 127.0.0.2: the server is down, no date is set.
			Environment.SetEnvironmentVariable("NTP_SERVER", "127.0.0.2");
			resume();
			Assert.False(Harness.run_until(() => dates.Count > 0, 0.5));
			Assert.False(NetworkTime.IsLoginDateSet);
		}
		finally
		{
			Environment.SetEnvironmentVariable("NTP_SERVER", null);
		}
		resume();
		Assert.True(Harness.run_until(() => dates.Count > 0));
		Assert.InRange(dates[0], DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
		Assert.True(NetworkTime.IsLoginDateSet);
		Assert.Equal(dates[0], NetworkTime.LastConfirmedDate);
		Harness.seconds(30);
		DateTime projected = NetworkTime.ProjectedDate;
		Assert.InRange((projected - dates[0]).TotalSeconds, 29, 30);

		// Quitting saves the projected date, half a minute past the server's; the next start
		// reads it back. The server's date is then not later, so it is refused.
		Environment.SetEnvironmentVariable("NTP_SERVER", "127.0.0.2");
		try
		{
			Harness.restart();
			settle();
		}
		finally
		{
			Environment.SetEnvironmentVariable("NTP_SERVER", null);
		}
		Assert.Equal(projected, NetworkTime.LastConfirmedDate);
		List<bool> confirmed_at_failure = new List<bool>();
		NetworkTime.on_date_query_fail_event += () => confirmed_at_failure.Add(NetworkTime.IsLoginDateSet);
		resume();
		Assert.True(Harness.run_until(() => confirmed_at_failure.Count > 0));
		Assert.DoesNotContain(true, confirmed_at_failure);
		Assert.True(NetworkTime.LastConfirmedDate < projected);
	}

	[Fact]
	public void stopwatch_counts_down_alerts_and_finishes_once_repeats_and_pauses()
	{
		Harness.start();
		List<string> alerts = new List<string>();
		List<string> finishes = new List<string>();
		TimerStopwatch.on_timer_alert_reached_event += alerts.Add;
		TimerStopwatch.on_timer_finished_event += finishes.Add;
		TimerStopwatch once = new TimerStopwatch("once", TimeSpan.FromSeconds(3), TimeSpan.FromSeconds(1));
		TimerStopwatch again = new TimerStopwatch("again", TimeSpan.FromSeconds(2), recurring: true);
		Harness.seconds(2.5f);
		Assert.InRange(once.TimeRemaining.TotalSeconds, 0.4, 0.6);
		Assert.Equal(new[] { "once" }, alerts);
		Assert.Equal(new[] { "again" }, finishes);

		Harness.seconds(2.5f);
		Assert.Equal(TimeSpan.Zero, once.TimeRemaining);
		Assert.Equal(new[] { "once" }, alerts);
		Assert.Equal(new[] { "again", "once", "again" }, finishes);

		again.Paused = true;
		TimeSpan left = again.TimeRemaining;
		Harness.seconds(1);
		Assert.Equal(left, again.TimeRemaining);
		again.clear();
		again.Paused = false;
		Harness.seconds(1);
		Assert.Equal(left, again.TimeRemaining);
	}

	[Fact]
	public void persistent_stopwatch_saves_and_loads_and_a_save_missing_a_field_is_absent()
	{
		Harness.start();
		TimerStopwatch kept = new TimerStopwatch("kept", TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(10), persists: true, recurring: true);
		Harness.seconds(20);
		kept.save();
		Harness.restart();

		TimerStopwatch loaded = TimerStopwatch.load("kept");
		Assert.InRange(loaded.TimeRemaining.TotalSeconds, 39.5, 40.5);
		Assert.Equal(60, loaded.OriginalDuration.TotalSeconds);
		Assert.True(loaded.IsRecurring && loaded.IsPersistent);
		Harness.seconds(5);
		Assert.InRange(loaded.TimeRemaining.TotalSeconds, 34.5, 35.5);

		// The save as the timer wrote it, less one field.
		loaded.save();
		string key = "CyleBex.Timer:kept";
		Hashtable saved = (Hashtable)JSONUtility.decode_json(PlayerPrefs.GetString(key));
		saved.Remove("Pausable");
		PlayerPrefs.SetString(key, JSONUtility.encode_json(saved));
		Assert.Null(TimerStopwatch.load("kept"));
		loaded.clear();
		Assert.False(PlayerPrefs.HasKey(key));
	}

	[Fact]
	public void network_timer_targets_the_confirmed_date_finishes_past_it_saves_loads_and_clears()
	{
		start_online();
		List<string> finished = new List<string>();
		TimerNetwork.on_timer_finished_event += finished.Add;
		TimerNetwork timer = new TimerNetwork("net", TimeSpan.FromSeconds(5));
		DateTime target = NetworkTime.LastConfirmedDate.AddSeconds(5);
		Assert.Equal(target, timer.TargetDate);

		// Once its time has run, it asks the network again; that date is past the target.
		Assert.True(Harness.run_until(() => finished.Count > 0, 7));
		Assert.Equal(new[] { "net" }, finished);
		timer.save();

		Harness.restart();
		TimerNetwork loaded = TimerNetwork.load("net");
		Assert.Equal(target, loaded.TargetDate);
		Assert.Equal(TimeSpan.FromSeconds(5), loaded.OriginalDuration);
		loaded.clear();
		Assert.Null(TimerNetwork.load("net"));
	}
}
