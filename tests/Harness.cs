using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection
{
}

/// <summary>
/// Starts the game as the example does, on a fresh data folder; restart is a second start of the
/// program on the same folder (the game's static state is put back as a new process has it).
/// </summary>
public static class Harness
{
	public static string DataPath { get; private set; }

	public static void start()
	{
		DataPath = Path.Combine(Path.GetTempPath(), "prizeclaw-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataPath);
		boot();
	}

	/// <summary>
	/// Quits and starts again, on the same data folder or on another one (another device).
	/// </summary>
	public static void restart(string data_path = null)
	{
		EngineHost.quit();
		DataPath = data_path ?? DataPath;
		boot();
	}

	private static void boot()
	{
		EngineHost.reset();
		reset_statics();
		EngineHost.log = null;
		EngineHost.set_persistent_data_path(DataPath);
		Scene.build();
		EngineHost.step(Program.FRAME_TIME);
	}

	public static void frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			EngineHost.step(Program.FRAME_TIME);
		}
	}

	public static void seconds(float seconds)
	{
		EngineHost.step_seconds(seconds, Program.FRAME_TIME);
	}

	/// <summary>
	/// Frames at the wall clock's pace until the condition holds (true) or real_seconds pass (false).
	/// </summary>
	public static bool run_until(Func<bool> condition, double real_seconds = 5)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!condition())
		{
			if (clock.Elapsed.TotalSeconds > real_seconds)
			{
				return false;
			}
			Scene.run_real_time(0.02);
		}
		return true;
	}

	/// <summary>
	/// The claw's part: the loot is spawned into the machine, then dropped into the bin, count times.
	/// </summary>
	public static void drop(string loot_id, int count = 1)
	{
		for (int i = 0; i < count; i++)
		{
			Scene.drop_into_bin(MonoBehaviourSingleton<WorldObjectFactory>.Instance.spawn(GameHelperPC2.get_loot(loot_id), SpawnSource.Normal, true));
		}
	}

	/// <summary>
	/// The player's amount of the resource.
	/// </summary>
	public static int amount(PlayerResourceType resource_type)
	{
		return MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(resource_type);
	}

	/// <summary>
	/// Debug output from now on, into the returned writer; the start's own output is silenced.
	/// </summary>
	public static StringWriter capture_log()
	{
		StringWriter log = new StringWriter();
		EngineHost.log = log;
		return log;
	}

	/// <summary>
	/// The game's static fields, generic singleton bases through the types that close them, with
	/// the values a new process starts with. The runtime runs a static constructor once only, so
	/// they are taken as the tests load, before any test runs; a value that can change in place
	/// (any reference but a string) is not kept, and the field starts again as null.
	/// </summary>
	private static readonly Dictionary<FieldInfo, object> s_initial_statics = new Dictionary<FieldInfo, object>();

	[ModuleInitializer]
	internal static void take_initial_statics()
	{
		Assembly assembly = typeof(Main).Assembly;
		HashSet<Type> types = new HashSet<Type>();
		foreach (Type type in assembly.GetTypes())
		{
			for (Type t = type; t != null && t.Assembly == assembly; t = t.BaseType)
			{
				if (!t.ContainsGenericParameters)
				{
					types.Add(t);
				}
			}
		}
		foreach (Type type in types)
		{
			// A generic type's static constructor fills what the type holds: those are left.
			if (type.IsGenericType && type.TypeInitializer != null)
			{
				continue;
			}
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!field.IsLiteral && !field.IsInitOnly)
				{
					object value = field.GetValue(null);
					s_initial_statics[field] = field.FieldType.IsValueType || value is string ? value : null;
				}
			}
		}
	}

	/// <summary>
	/// Static fields back to their initial values, as in a new process.
	/// </summary>
	private static void reset_statics()
	{
		foreach (KeyValuePair<FieldInfo, object> field in s_initial_statics)
		{
			field.Key.SetValue(null, field.Value);
		}
	}
}
