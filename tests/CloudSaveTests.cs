using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

// Cloud save through GooglePlayGamesProxy and the saved-games stand-in. Two devices are two data
// folders sharing one cloud folder (PLAY_GAMES_SAVED_GAMES_PATH); the service answers a frame later.
[Collection("engine")]
public class CloudSaveTests : IDisposable
{
	readonly string m_cloud = Path.Combine(Path.GetTempPath(), "prizeclaw-tests", "cloud-" + Guid.NewGuid().ToString("N"));
	bool m_started;

	public CloudSaveTests()
	{
		Environment.SetEnvironmentVariable("PLAY_GAMES_SAVED_GAMES_PATH", m_cloud);
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("PLAY_GAMES_SAVED_GAMES_PATH", null);
		Environment.SetEnvironmentVariable("PLAY_GAMES_ACCOUNT", null);
	}

	static GooglePlayGamesProxy Proxy => GooglePlayGamesProxy.Instance;

	static int xp() => MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.XP);

	static void gain_xp(int amount) => MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.XP, amount, PlayerResourceSource.Bin);

	// A pause, as the device sends when the player leaves the game: Main saves.
	static void save()
	{
		EngineHost.pause();
		EngineHost.resume();
	}

	// Quits this test's running device, if any, and starts the game on one that has not run it yet.
	string new_device()
	{
		if (m_started)
		{
			EngineHost.quit();
		}
		m_started = true;
		Harness.start();
		return Harness.DataPath;
	}

	// Quits the running device and starts the game again on the given one.
	static void start_on(string device)
	{
		Harness.restart(device);
		Scene.run_until_cloud_answers();
	}

	static void sign_in()
	{
		Proxy.sign_in();
		Scene.run_until_cloud_answers();
	}

	byte[] cloud_save(string account = "player") => File.ReadAllBytes(Path.Combine(m_cloud, account, "PrizeClaw2SaveCloud.bin"));

	// Starts again on the device; automatic sign-in has read the cloud save.
	static void start_and_read(string device)
	{
		start_on(device);
		Assert.True(Proxy.IsAuthenticated);
		Assert.NotEqual(0, Proxy.DataLoadedLength);
	}

	[Fact]
	public void automatic_sign_in_takes_a_cloud_save_ahead_and_refuses_one_newer_behind_or_equal()
	{
		string b = new_device();
		sign_in();
		string a = new_device();
		sign_in();
		gain_xp(5);

		// Ahead on the same level (A's 50% against 0%): taken.
		start_and_read(b);
		Assert.Equal(5, xp());

		// Two levels ahead, but written by a newer app version: refused.
		gain_xp(35);
		Inspector.set(AppInfo.Instance, "m_version", 2f);
		start_and_read(a);
		Assert.Equal(5, xp());

		// A's quit uploaded its 5 XP: behind B's 40, refused.
		start_and_read(b);
		Assert.Equal(40, xp());

		// B's own upload: equal, refused, and progress not yet saved stays in play.
		start_and_read(b);
		Assert.Equal(40, xp());
		gain_xp(1);
		Proxy.show_select_saved_game_ui();
		Harness.frames(1);
		Scene.run_until_cloud_answers();
		Assert.NotEqual(0, Proxy.DataLoadedLength);
		Assert.Equal(41, xp());

		// On A a level ahead, taken.
		start_and_read(a);
		Assert.Equal(41, xp());
		Assert.Equal(3, MonoBehaviourSingleton<Player>.Instance.Level);
	}

	[Fact]
	public void after_a_successful_read_each_save_is_committed_and_one_while_a_call_is_pending_is_dropped()
	{
		new_device();
		sign_in();
		Assert.True(Proxy.IsUpdatingPermitted);
		gain_xp(5);
		save();
		Assert.Equal(File.ReadAllBytes(SaveSystem.LocalFilePath), cloud_save());
		byte[] committed = cloud_save();

		gain_xp(5);
		save();
		Assert.Equal(committed, cloud_save());

		// The commit's answer reopens the file; the next save is committed.
		Scene.run_until_cloud_answers();
		save();
		Assert.Equal(File.ReadAllBytes(SaveSystem.LocalFilePath), cloud_save());
		Assert.Equal(cloud_save().Length, Proxy.DataSentLength);
	}

	[Fact]
	public void a_failed_commit_reopens_the_cloud_file_for_the_next_save()
	{
		new_device();
		sign_in();
		// Another account signs in on the device: the file held open is not its own, the commit fails.
		Environment.SetEnvironmentVariable("PLAY_GAMES_ACCOUNT", "other");
		PlayGamesPlatform.Instance.Authenticate(success => { });
		Harness.frames(2);
		save();
		Scene.run_until_cloud_answers();
		save();
		Assert.Equal(File.ReadAllBytes(SaveSystem.LocalFilePath), cloud_save("other"));
	}

	[Fact]
	public void sign_out_stops_uploads_and_automatic_sign_in()
	{
		string device = new_device();
		sign_in();
		Proxy.sign_out();
		Assert.False(Proxy.IsAuthenticated);
		gain_xp(5);
		save();
		Assert.Empty(cloud_save());

		start_on(device);
		Assert.False(Proxy.AutomaticAuthentication);
		Assert.False(Proxy.IsAuthenticated);
		Assert.Equal(5, xp());
		Assert.Empty(cloud_save());
	}
}
