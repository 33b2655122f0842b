// The host's part of the engine: builds the game's scene in code, with the data the Inspector
// holds in the real project, as the engine does when it loads a scene.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static partial class Scene
{
	public static GameObject build()
	{
		EngineHost.begin_scene();
		new GameObject("LocalizationText").AddComponent<LocalizationText>();
		build_platform();
		build_loot();
		build_capsules();
		build_missions();
		build_login();
		build_network();
		build_iap();
		build_ads();
		GameObject main = new GameObject("Main");
		main.AddComponent<Main>();
		EngineHost.end_scene();
		return main;
	}

	public static Dictionary<string, Action<string[]>> commands()
	{
		Dictionary<string, Action<string[]>> commands = new Dictionary<string, Action<string[]>>();
		add_loot_commands(commands);
		add_capsules_commands(commands);
		add_missions_commands(commands);
		add_network_commands(commands);
		add_cloud_commands(commands);
		add_iap_commands(commands);
		return commands;
	}

	public static void print_state(TextWriter w)
	{
		print_loot_state(w);
		print_capsules_state(w);
		print_missions_state(w);
		print_login_state(w);
		print_network_state(w);
		print_cloud_state(w);
		print_iap_state(w);
		print_platform_state(w);
	}

	static partial void build_platform();
	static partial void build_loot();
	static partial void build_capsules();
	static partial void build_missions();
	static partial void build_login();
	static partial void build_network();
	static partial void build_iap();
	static partial void build_ads();
	static partial void add_loot_commands(Dictionary<string, Action<string[]>> commands);
	static partial void add_capsules_commands(Dictionary<string, Action<string[]>> commands);
	static partial void add_missions_commands(Dictionary<string, Action<string[]>> commands);
	static partial void add_network_commands(Dictionary<string, Action<string[]>> commands);
	static partial void add_cloud_commands(Dictionary<string, Action<string[]>> commands);
	static partial void add_iap_commands(Dictionary<string, Action<string[]>> commands);
	static partial void print_loot_state(TextWriter w);
	static partial void print_capsules_state(TextWriter w);
	static partial void print_missions_state(TextWriter w);
	static partial void print_login_state(TextWriter w);
	static partial void print_network_state(TextWriter w);
	static partial void print_cloud_state(TextWriter w);
	static partial void print_iap_state(TextWriter w);
	static partial void print_platform_state(TextWriter w);

	/// <summary>
	/// A new object with component T, its fields set from name/value pairs.
	/// </summary>
	public static T make<T>(string name, Transform parent, params object[] fields) where T : Component
	{
		GameObject obj = new GameObject(name);
		if (parent != null)
		{
			obj.transform.parent = parent;
		}
		return set(obj.AddComponent<T>(), fields);
	}

	public static T set<T>(T target, params object[] fields)
	{
		for (int i = 0; i + 1 < fields.Length; i += 2)
		{
			Inspector.set(target, (string)fields[i], fields[i + 1]);
		}
		return target;
	}

	/// <summary>
	/// The full path of a file of the repository (e.g. "stubs", "Ntp", "start.sh"), found in the
	/// nearest folder above the program's own that holds it; null if none does.
	/// </summary>
	public static string repo_file(params string[] parts)
	{
		for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
		{
			string path = Path.Combine(dir.FullName, Path.Combine(parts));
			if (File.Exists(path))
			{
				return path;
			}
		}
		return null;
	}
}
