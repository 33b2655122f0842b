// The network's part of the host: the NTP server the game asks (stubs/Ntp, on this machine), and
// frames run at the wall clock's pace while the network answers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static partial class Scene
{
	static bool s_ntp_started;

	/// <summary>
	/// Starts the NTP stand-in once per process through stubs/Ntp/start.sh (idempotent: it returns at
	/// once when a server already answers on 127.0.0.1:123).
	/// </summary>
	public static void start_ntp_server()
	{
		if (s_ntp_started)
		{
			return;
		}
		s_ntp_started = true;
		string script = repo_file("stubs", "Ntp", "start.sh");
		if (script != null)
		{
			using (Process process = Process.Start(new ProcessStartInfo("bash", "\"" + script + "\"") { UseShellExecute = false }))
			{
				process.WaitForExit();
			}
		}
	}

	/// <summary>
	/// Runs frames paced by the wall clock for the given seconds, as a device does while the network
	/// answers.
	/// </summary>
	public static void run_real_time(double seconds)
	{
		Stopwatch clock = Stopwatch.StartNew();
		double last = 0;
		while (last < seconds)
		{
			Thread.Sleep(10);
			double now = clock.Elapsed.TotalSeconds;
			EngineHost.step((float)(now - last));
			last = now;
		}
	}

	// The manager is in the scene, so it tests the connection before Main starts the network time.
	static partial void build_network()
	{
		start_ntp_server();
		new GameObject("NetworkStateManager").AddComponent<NetworkStateManager>();
	}

	static partial void add_network_commands(Dictionary<string, Action<string[]>> commands)
	{
		commands["net"] = words =>
		{
			run_real_time(Program.arg(words, 1, 1));
			print_network_state(Console.Out);
		};
	}

	static partial void print_network_state(TextWriter w)
	{
		string date = NetworkTime.IsLoginDateSet
			? NetworkTime.ProjectedDate.ToString("yyyy-MM-dd HH:mm:ss") + " UTC (confirmed " + NetworkTime.LastConfirmedDate.ToString("HH:mm:ss") + ")"
			: "not confirmed" + (NetworkTime.LastConfirmedDate != default(DateTime) ? ", last " + NetworkTime.LastConfirmedDate.ToString("yyyy-MM-dd HH:mm:ss") + " UTC" : "");
		w.WriteLine("network: " + (NetworkStateManager.isConnected ? "online" : "offline") + ", date " + date);
	}
}
