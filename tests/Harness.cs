using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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
	public const float FRAME_TIME = 1f / 30f;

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
		reset_statics(typeof(Main).Assembly);
		EngineHost.log = null;
		EngineHost.set_persistent_data_path(DataPath);
		Scene.build();
		EngineHost.step(FRAME_TIME);
	}

	public static void frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			EngineHost.step(FRAME_TIME);
		}
	}

	public static void seconds(float seconds)
	{
		EngineHost.step_seconds(seconds, FRAME_TIME);
	}

	/// <summary>
	/// Static fields back to their initial values, as in a new process; generic singleton bases
	/// through the types that close them.
	/// </summary>
	private static void reset_statics(Assembly assembly)
	{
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
			// A generic type's static constructor can't be run again by reflection: those are left.
			if (type.IsGenericType && type.TypeInitializer != null)
			{
				continue;
			}
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!field.IsLiteral && !field.IsInitOnly)
				{
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				}
			}
			if (type.TypeInitializer != null)
			{
				type.TypeInitializer.Invoke(null, null);
			}
		}
	}
}
