// The cloud save's part of the host: the sign-in and saved-games service (the stand-in in
// stubs/Plugins/GooglePlayGames keeps the saved games in PLAY_GAMES_SAVED_GAMES_PATH, default a
// folder under the data folder) and the player's sign-in, sign-out and saved-game selection.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Runs frames until the service has answered the calls the game is waiting on.
	/// </summary>
	public static void run_until_cloud_answers()
	{
		for (int i = 0; i < 30 && GooglePlayGamesProxy.Instance.IsTransactionPending; i++)
		{
			EngineHost.step(Program.FRAME_TIME);
		}
	}

	static partial void add_cloud_commands(Dictionary<string, Action<string[]>> commands)
	{
		commands["signin"] = words =>
		{
			GooglePlayGamesProxy.Instance.sign_in();
			run_until_cloud_answers();
			print_cloud_state(Console.Out);
		};
		commands["signout"] = words =>
		{
			GooglePlayGamesProxy.Instance.sign_out();
			print_cloud_state(Console.Out);
		};
		commands["select"] = words =>
		{
			GooglePlayGamesProxy.Instance.show_select_saved_game_ui();
			EngineHost.step(Program.FRAME_TIME);
			run_until_cloud_answers();
			print_cloud_state(Console.Out);
		};
	}

	static partial void print_cloud_state(TextWriter w)
	{
		GooglePlayGamesProxy proxy = GooglePlayGamesProxy.Instance;
		w.WriteLine("cloud: " + (proxy.IsAuthenticated ? "signed in" : "signed out") + ", automatic sign-in " + (proxy.AutomaticAuthentication ? "on" : "off") +
			", uploads " + (proxy.IsUpdatingPermitted ? "on" : "off") + (proxy.IsTransactionPending ? ", waiting on the service" : "") +
			", last read " + proxy.DataLoadedLength + " bytes, last sent " + proxy.DataSentLength + " bytes");
	}
}
