// The host: starts the engine stand-in on the scene, runs its frames and turns typed lines (from
// standard input, or a file given as the first argument) into what a device would deliver.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Length of one simulated frame; every command that steps the engine uses it, so "frames 30"
	/// advances about one second of game time.
	/// </summary>
	public const float FRAME_TIME = 1f / 30f;

	public static int Main(string[] args)
	{
		// With a path argument, the file's lines are read in place of standard input, one command
		// per line.
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Console.WriteLine("data folder: " + Application.persistentDataPath);
		// The scene is built before the first step, and one frame runs before IsFirstSession is
		// printed, so the value shown is the one after that frame.
		Scene.build();
		EngineHost.step(FRAME_TIME);
		Console.WriteLine("started; first session: " + global::Main.IsFirstSession + " (type 'help')");
		// Scene's commands are collected first and the host's are added into the same dictionary
		// by indexer, so a name both define ends with the host's version.
		Dictionary<string, Action<string[]>> commands = Scene.commands();
		add_commands(commands);
		string line;
		while ((line = input.ReadLine()) != null)
		{
			// Splitting on spaces with empty entries dropped turns "  touch  10 20 " into
			// ["touch", "10", "20"]; blank lines and lines whose first word starts with # are
			// skipped without an echo.
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				continue;
			}
			Console.WriteLine("> " + line.Trim());
			Action<string[]> command;
			if (!commands.TryGetValue(words[0], out command))
			{
				Console.WriteLine("unknown command: " + words[0]);
				continue;
			}
			// Quit runs outside the try block and returns at once, so any lines after it are never
			// read.
			if (words[0] == "quit")
			{
				command(words);
				return 0;
			}
			// Only format, index and argument errors are reported and the loop goes on; "touch 5"
			// with no y fails at words[2] with IndexOutOfRangeException. Any other exception ends
			// the program.
			try
			{
				command(words);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("bad arguments: " + e.Message);
			}
		}
		// When input runs out, quit runs as if typed, so the save happens on both exits.
		commands["quit"](new[] { "quit" });
		return 0;
	}

	/// <summary>
	/// Returns the default when the word is missing; a word that is present but not an integer
	/// throws FormatException, which Main reports as bad arguments.
	/// </summary>
	public static int arg(string[] words, int index, int default_value)
	{
		return words.Length > index ? int.Parse(words[index]) : default_value;
	}

	private static void add_commands(Dictionary<string, Action<string[]>> commands)
	{
		// Reads the dictionary's keys when run, so the list includes Scene's commands as well as
		// the host's.
		commands["help"] = words => Console.WriteLine("commands: " + string.Join(" ", new List<string>(commands.Keys)));
		commands["frames"] = words =>
		{
			int count = arg(words, 1, 1);
			for (int i = 0; i < count; i++)
			{
				EngineHost.step(FRAME_TIME);
			}
			Console.WriteLine("time " + Time.time.ToString("0.00") + "s");
		};
		commands["time"] = words =>
		{
			EngineHost.step_seconds(float.Parse(words[1]), FRAME_TIME);
			Console.WriteLine("time " + Time.time.ToString("0.00") + "s");
		};
		commands["touch"] = words =>
		{
			// A tap spans two frames: Began on the first, then Ended at the same position on the
			// second, with set_touches called again after the phase changes.
			Touch touch = new Touch();
			touch.phase = TouchPhase.Began;
			touch.position = new Vector2(float.Parse(words[1]), float.Parse(words[2]));
			EngineHost.set_touches(touch);
			EngineHost.step(FRAME_TIME);
			touch.phase = TouchPhase.Ended;
			EngineHost.set_touches(touch);
			EngineHost.step(FRAME_TIME);
			Console.WriteLine("touched " + words[1] + "," + words[2]);
		};
		commands["pause"] = words =>
		{
			EngineHost.pause();
			Console.WriteLine("paused (state saved)");
		};
		commands["resume"] = words =>
		{
			// The sleep comes before resume so the game sees that many seconds gone while paused;
			// with no argument it is 0.
			EngineHost.sleep(arg(words, 1, 0));
			EngineHost.resume();
			EngineHost.step(FRAME_TIME);
			Console.WriteLine("resumed after " + arg(words, 1, 0) + "s away");
		};
		commands["state"] = words => Scene.print_state(Console.Out);
		commands["quit"] = words =>
		{
			EngineHost.quit();
			Console.WriteLine("quit (state saved)");
		};
	}
}
