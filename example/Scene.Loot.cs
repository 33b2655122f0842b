// Scene data of the player, machines, prizes and the machines' logic, as the Inspector holds it.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Key the prize model prefab is registered under, and the path in every prize's and capsule's
	/// resource id.
	/// </summary>
	public const string PRIZE_MODEL_PATH = "WorldObjects/Prize";
	public const string ARCADE_LOGIC_PATH = "Machines/ArcadeLogic";
	public const string BOARDWALK_LOGIC_PATH = "Machines/BoardwalkLogic";

	/// <summary>
	/// XP needed for each level, in ascending order, handed to Player.
	/// </summary>
	public static readonly int[] XP_THRESHOLDS = { 10, 30, 60, 100, 150 };
	/// <summary>
	/// Both the bin trigger's position in each machine logic and the point drop_into_bin moves
	/// objects to, so a dropped object lands inside the trigger.
	/// </summary>
	public static readonly Vector3 BIN_POSITION = new Vector3(-4f, 0f, -4f);

	/// <summary>
	/// Parent of every prize; set before the first make_prize call.
	/// </summary>
	public static Transform Prizes;
	public static GameObject Targeter;

	/// <summary>
	/// Fills a ResourceID's id and path fields by name.
	/// </summary>
	public static ResourceID resource_id(int id, string path)
	{
		return set(new ResourceID(), "m_id", id, "m_path", path);
	}

	/// <summary>
	/// Each collected prize pays XP and primary currency.
	/// </summary>
	static List<RewardResourceBin> bin_rewards(int xp, int coins)
	{
		return new List<RewardResourceBin> { new RewardResourceBin(PlayerResourceType.XP, xp), new RewardResourceBin(PlayerResourceType.CurrencyPrimary, coins) };
	}

	/// <summary>
	/// Every prize pays its xp and 2 coins into the bin, sells for three times its rarity's numeric
	/// value in primary currency, and has bonus level thresholds at counts 2 and 4; utility sets
	/// its weight component's m_utility.
	/// </summary>
	static LootPrize make_prize(string id, MachineType machine, PrizeLineType line, LootPrizeRarity rarity, int xp, float utility)
	{
		GameObject obj = new GameObject(id);
		obj.transform.parent = Prizes;
		set(obj.AddComponent<LootUtilityPrize>(), "m_utility", utility);
		return set(obj.AddComponent<LootPrize>(),
			"m_machine_type", machine, "m_unique_id", id, "m_display_name", id.Replace('_', ' '),
			"m_resource_id", resource_id(1, PRIZE_MODEL_PATH), "m_bin_rewards", bin_rewards(xp, 2),
			"m_bin_sound_delay", 0.5f, "m_prize_line_type", line, "m_rarity", rarity,
			"m_sell_value", new PlayerResourceChangeData(PlayerResourceType.CurrencyPrimary, 3 * (int)rarity),
			"m_bonus_level_threshold_counts", new[] { 2, 4 });
	}

	/// <summary>
	/// Every prize line has a maximum level of 2.
	/// </summary>
	static PrizeLine prize_line(MachineType machine, PrizeLineType line)
	{
		return set(new PrizeLine(), "m_machine_type", machine, "m_prize_line_type", line, "m_max_level", 2);
	}

	/// <summary>
	/// The model every loot is shown with in a machine: a 1x1x1 box with a mesh.
	/// </summary>
	static void build_world_object_prefab()
	{
		GameObject model = new GameObject("PrizeModel");
		// The model's mesh is a child object with a Default material; WorldObject gets a separate
		// Targeted material.
		make<MeshRenderer>("Mesh", model.transform).sharedMaterial = new Material { name = "Default" };
		model.AddComponent<Rigidbody>();
		model.AddComponent<Collider>();
		set(model.AddComponent<WorldObject>(), "m_targeted_material", new Material { name = "Targeted" });
		EngineHost.register_resource(PRIZE_MODEL_PATH, EngineHost.make_prefab(model));
	}

	/// <summary>
	/// A machine's logic: rope limits, the spawn area above the middle, and the acquisition bin (a
	/// trigger) in the near lower-left corner.
	/// </summary>
	static void build_machine_logic_prefab(string path)
	{
		// The prefab's name and registry key are the same path, so each machine type gets its own
		// logic prefab.
		GameObject logic = new GameObject(path);
		Transform root = logic.transform;
		// The rope limits span from (-5, 0, -5) to (5, 5, 5); the bin limit at (-3, 0, -3) lies
		// inside them near the lower-left corner.
		Transform near_lower_left = make<Transform>("RopeLimitNearLowerLeft", root);
		near_lower_left.position = new Vector3(-5f, 0f, -5f);
		Transform far_upper_right = make<Transform>("RopeLimitFarUpperRight", root);
		far_upper_right.position = new Vector3(5f, 5f, 5f);
		Transform bin_limit = make<Transform>("RopeLimitBin", root);
		bin_limit.position = new Vector3(-3f, 0f, -3f);
		// The spawn area is 4 wide and 4 deep with no height, placed at (2, 1, 2), away from the
		// bin's corner.
		SpawnArea spawn_area = make<SpawnArea>("SpawnArea", root, "m_size", new Vector3(4f, 0f, 4f));
		spawn_area.transform.position = new Vector3(2f, 1f, 2f);
		Collider bin = make<Collider>("Bin", root);
		bin.isTrigger = true;
		bin.size = new Vector3(2f, 1f, 2f);
		bin.transform.position = BIN_POSITION;
		bin.gameObject.AddComponent<WorldObjectAcquisitionBin>();
		// Both effects are turned into prefabs below and passed to MachineLogic; the plain one and
		// the rare one differ only in name.
		GameObject fx = new GameObject("CollectedFx");
		fx.AddComponent<ParticleSystem>();
		GameObject rare_fx = new GameObject("RareCollectedFx");
		rare_fx.AddComponent<ParticleSystem>();
		// The component is added first and then fetched with GetComponent so its fields can be
		// filled by name.
		logic.AddComponent<MachineLogic>();
		set(logic.GetComponent<MachineLogic>(), "m_flyoff_origin", root, "m_rope_limit_bin", bin_limit,
			"m_rope_limit_far_upper_right", far_upper_right, "m_rope_limit_near_lower_left", near_lower_left,
			"m_spawn_area", spawn_area, "m_item_collected_fx", EngineHost.make_prefab(fx), "m_rare_item_collected_fx", EngineHost.make_prefab(rare_fx));
		// Registered only after every child and field is in place, so the prefab made from it
		// carries all of them.
		EngineHost.register_resource(path, EngineHost.make_prefab(logic));
	}

	static partial void build_loot()
	{
		make<Player>("Player", null, "m_level_xp_thresholds", XP_THRESHOLDS);
		// Starting balances: limited 100, primary 50, premium 5.
		make<PlayerResourceManager>("PlayerResourceManager", null, "m_starting_amounts", new[]
		{
			new PlayerResourceChangeData(PlayerResourceType.CurrencyLimited, 100),
			new PlayerResourceChangeData(PlayerResourceType.CurrencyPrimary, 50),
			new PlayerResourceChangeData(PlayerResourceType.CurrencyPremium, 5),
		});
		new GameObject("SoundManager").AddComponent<SoundManager>();
		make<WorldObjectFactory>("WorldObjectFactory", null, "m_spawn_interval", 0.5f);
		// Arcade has lines A and B, Boardwalk only line A.
		make<PrizeLineManager>("PrizeLineManager", null, "m_prize_lines", new List<PrizeLine>
		{
			prize_line(MachineType.Arcade, PrizeLineType.LineA),
			prize_line(MachineType.Arcade, PrizeLineType.LineB),
			prize_line(MachineType.Boardwalk, PrizeLineType.LineA),
		});
		Prizes = new GameObject("PrizeManager").AddComponent<PrizeManager>().transform;
		// Utilities 3, 1, 3 and 2 weight the Arcade prizes; the rare cat has the lowest.
		make_prize("arcade_bear", MachineType.Arcade, PrizeLineType.LineA, LootPrizeRarity.One, 4, 3f);
		make_prize("arcade_cat", MachineType.Arcade, PrizeLineType.LineA, LootPrizeRarity.Three, 8, 1f);
		make_prize("arcade_dog", MachineType.Arcade, PrizeLineType.LineB, LootPrizeRarity.One, 4, 3f);
		LootPrize monkey = make_prize("arcade_monkey_03", MachineType.Arcade, PrizeLineType.LineB, LootPrizeRarity.Two, 6, 2f);
		// The monkey carries an extra blocker of its own type, next to its prize utility.
		monkey.gameObject.AddComponent<LootUtilityBlockerArcadeMonkey03>();
		// The fish gets a player-level blocker with level 3 and LessThan.
		LootPrize fish = make_prize("boardwalk_fish", MachineType.Boardwalk, PrizeLineType.LineA, LootPrizeRarity.One, 6, 3f);
		set(fish.gameObject.AddComponent<LootUtilityBlockerPlayerLevel>(), "m_player_level", 3, "m_compare_type", CompareType.LessThan);

		Transform machines = new GameObject("MachineManager").AddComponent<MachineManager>().transform;
		// Arcade unlocks at level 1, counts Three and above as rare, and starts with the bear and
		// the cat at fixed positions.
		make<Machine>("Arcade", machines, "m_type", MachineType.Arcade, "m_machine_resource_id", resource_id(100, ARCADE_LOGIC_PATH),
			"m_display_name", "Arcade", "m_unlock_level", 1, "m_rare_prize_minimum", LootPrizeRarity.Three,
			"m_default_world_object_data", new[]
			{
				new WorldObjectSaveData("arcade_bear", new Vector3(1f, 1f, 1f), Vector3.zero, 0),
				new WorldObjectSaveData("arcade_cat", new Vector3(3f, 1f, 3f), Vector3.zero, 0),
			});
		// Boardwalk unlocks at level 3, counts Two and above as rare, and starts with the fish.
		make<Machine>("Boardwalk", machines, "m_type", MachineType.Boardwalk, "m_machine_resource_id", resource_id(200, BOARDWALK_LOGIC_PATH),
			"m_display_name", "Boardwalk", "m_unlock_level", 3, "m_rare_prize_minimum", LootPrizeRarity.Two,
			"m_default_world_object_data", new[] { new WorldObjectSaveData("boardwalk_fish", new Vector3(1f, 1f, 1f), Vector3.zero, 0) });
		build_world_object_prefab();
		build_machine_logic_prefab(ARCADE_LOGIC_PATH);
		build_machine_logic_prefab(BOARDWALK_LOGIC_PATH);

		// The claw's aim: a trigger on the Targeter layer that highlights what it overlaps.
		Targeter = new GameObject("Targeter");
		// Parked at (100, 0, 100), well outside the machine's ±5 rope limits, so it overlaps
		// nothing until aim moves it.
		Targeter.layer = LayerDefinitions.Targeter;
		Collider aim = Targeter.AddComponent<Collider>();
		aim.isTrigger = true;
		aim.size = new Vector3(0.5f, 10f, 0.5f);
		Targeter.transform.position = new Vector3(100f, 0f, 100f);
	}

	/// <summary>
	/// Moves a spawned object onto the bin, as the claw would drop it; the bin's trigger collects it
	/// at the next fixed step.
	/// </summary>
	public static void drop_into_bin(WorldObject world_object)
	{
		// One frame runs after the move so the bin's trigger has its step.
		world_object.Position = BIN_POSITION;
		EngineHost.step(Program.FRAME_TIME);
	}

	/// <summary>
	/// Object index defaults to 0; an index outside the factory's list gives null.
	/// </summary>
	static WorldObject world_object(string[] words)
	{
		List<WorldObject> objects = MonoBehaviourSingleton<WorldObjectFactory>.Instance.WorldObjects;
		int index = Program.arg(words, 1, 0);
		return index >= 0 && index < objects.Count ? objects[index] : null;
	}

	static partial void add_loot_commands(Dictionary<string, Action<string[]>> commands)
	{
		commands["drop"] = words =>
		{
			WorldObject target = world_object(words);
			if (target == null)
			{
				Console.WriteLine("no object " + Program.arg(words, 1, 0) + " in the machine");
				return;
			}
			// The name is read before the drop, while the target is still in the machine.
			string loot_name = target.LootReference.DisplayName;
			drop_into_bin(target);
			Console.WriteLine("dropped " + loot_name + " into the bin");
		};
		commands["grab"] = words =>
		{
			// Grab only raises the attempt count; it moves no claw and collects nothing.
			Statistics.GrabAttempts += 1;
			Console.WriteLine("grab attempts: " + Statistics.GrabAttempts);
		};
		commands["aim"] = words =>
		{
			WorldObject target = world_object(words);
			// With no valid index the targeter goes back to its parked point; the frame that
			// follows lets the trigger overlap update before IsTargeted is read.
			Targeter.transform.position = target == null ? new Vector3(100f, 0f, 100f) : target.Position;
			EngineHost.step(Program.FRAME_TIME);
			Console.WriteLine(target == null ? "aim cleared" : "aiming at " + target.LootReference.DisplayName + ", targeted: " + target.IsTargeted);
		};
		commands["sell"] = words =>
		{
			// The prize id in words[1] is required; the count defaults to 1, and an unknown id
			// prints "sale refused".
			LootPrize prize = MonoBehaviourSingleton<PrizeManager>.Instance.Prizes.Find(x => x.UniqueID == words[1]);
			Console.WriteLine(prize != null && prize.sell_prize(Program.arg(words, 2, 1)) ? "sold" : "sale refused");
		};
		commands["spawn"] = words =>
		{
			LootBase loot = GameHelperPC2.get_loot(words[1]);
			if (loot == null)
			{
				Console.WriteLine("no loot " + words[1]);
				return;
			}
			// The spawned loot is added to the factory's objects, so it gets an index that drop
			// and aim can use.
			MonoBehaviourSingleton<WorldObjectFactory>.Instance.spawn(loot, SpawnSource.Normal, true);
			Console.WriteLine("spawned " + loot.DisplayName);
		};
		commands["machine"] = words =>
		{
			// Matched by GameObject name ("Arcade" or "Boardwalk"), not by display name; a locked
			// machine is refused like an unknown one.
			Machine machine = MonoBehaviourSingleton<MachineManager>.Instance.Machines.Find(x => x.name == words[1]);
			if (machine == null || !machine.Unlocked)
			{
				Console.WriteLine("machine " + words[1] + " is locked or unknown");
				return;
			}
			MonoBehaviourSingleton<Main>.Instance.setup_machine(machine, false);
			EngineHost.step(Program.FRAME_TIME);
			Console.WriteLine("playing " + machine.DisplayName);
		};
	}

	static partial void print_loot_state(TextWriter w)
	{
		PlayerResourceManager resources = MonoBehaviourSingleton<PlayerResourceManager>.Instance;
		Player player = MonoBehaviourSingleton<Player>.Instance;
		int xp = resources.get_amount(PlayerResourceType.XP);
		// Progress is a fraction of the current level, printed as a whole percentage.
		w.WriteLine("level " + player.Level + ", XP " + xp + " (" + (player.get_progress_from_xp(xp) * 100f).ToString("0") + "% of the level)");
		w.WriteLine("resources: limited " + resources.get_amount(PlayerResourceType.CurrencyLimited) + ", primary " + resources.get_amount(PlayerResourceType.CurrencyPrimary) +
			", premium " + resources.get_amount(PlayerResourceType.CurrencyPremium) + ", wheel spins " + resources.get_amount(PlayerResourceType.PrizeWheelSpin));
		List<string> prizes = new List<string>();
		foreach (LootPrize prize in MonoBehaviourSingleton<PrizeManager>.Instance.Prizes)
		{
			prizes.Add(prize.UniqueID + " " + prize.PrizeCount);
		}
		w.WriteLine("prizes: " + string.Join(", ", prizes));
		List<string> lines = new List<string>();
		foreach (Machine machine in MonoBehaviourSingleton<MachineManager>.Instance.Machines)
		{
			// Prize lines are listed per machine type, so Boardwalk shows only its line A.
			foreach (PrizeLine line in MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_lines(machine.MachineType))
			{
				lines.Add(machine.name + "/" + line.PrizeLineType + " level " + line.Level + (line.IsMaxed ? " (maxed)" : ""));
			}
		}
		w.WriteLine("prize lines: " + string.Join(", ", lines));
		Machine current = MachineManager.CurrentMachine;
		List<string> objects = new List<string>();
		List<WorldObject> world_objects = MonoBehaviourSingleton<WorldObjectFactory>.Instance.WorldObjects;
		for (int i = 0; i < world_objects.Count; i++)
		{
			objects.Add(i + ":" + world_objects[i].LootReference.UniqueID);
		}
		// With no machine set up, no grab cost is printed.
		w.WriteLine("machine " + (current == null ? "none" : current.DisplayName + " (grab cost " + current.GrabAttemptCost.ChangeAmount + ")") +
			", objects: " + string.Join(" ", objects) + ", grab attempts " + Statistics.GrabAttempts);
	}
}
