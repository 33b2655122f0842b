using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes the WorldObjects of the current machine from loot: spawned at once or queued and dropped
/// one per m_spawn_interval into the machine's SpawnArea; collects them into the bin; saves and
/// restores each machine's objects.
/// </summary>
public class WorldObjectFactory : MonoBehaviourSingleton<WorldObjectFactory>
{
	[SerializeField] private float m_spawn_interval = 0.5f;

	private List<WorldObject> m_objects = new List<WorldObject>();
	private List<KeyValuePair<LootBase, SpawnSource>> m_queue = new List<KeyValuePair<LootBase, SpawnSource>>();
	private float m_spawn_timer;
	private Machine m_machine;
	private MachineLogic m_logic;

	public List<WorldObject> WorldObjects
	{
		get { return m_objects; }
	}

	private void Awake()
	{
		MonoBehaviourSingleton<WorldObjectFactory>.Instance = this;
	}

	private void Update()
	{
		if (m_queue.Count == 0)
		{
			return;
		}
		m_spawn_timer += Time.deltaTime;
		if (m_spawn_timer >= m_spawn_interval)
		{
			m_spawn_timer = 0f;
			KeyValuePair<LootBase, SpawnSource> queued = m_queue[0];
			m_queue.RemoveAt(0);
			create(queued.Key, queued.Value);
		}
	}

	public bool is_loot_queued(LootBase loot)
	{
		return m_queue.Exists(x => x.Key == loot);
	}

	/// <summary>
	/// Drops loot into the machine now when immediate, else after the loot queued before it.
	/// </summary>
	public WorldObject spawn(LootBase loot, SpawnSource spawn_source, bool immediate)
	{
		if (immediate)
		{
			return create(loot, spawn_source);
		}
		m_queue.Add(new KeyValuePair<LootBase, SpawnSource>(loot, spawn_source));
		return null;
	}

	private WorldObject create(LootBase loot, SpawnSource spawn_source)
	{
		GameObject prefab = ResourceManager.load_prefab(loot.ResourceID);
		if (prefab == null)
		{
			Debug.LogWarning("No world object prefab for loot " + loot.UniqueID);
			return null;
		}
		Vector3 position = m_logic != null && m_logic.SpawnArea != null ? m_logic.SpawnArea.get_random_position() : transform.position;
		GameObject game_object = Instantiate(prefab, position, Quaternion.identity);
		if (m_logic != null)
		{
			game_object.transform.parent = m_logic.transform;
		}
		WorldObject world_object = game_object.GetComponent<WorldObject>();
		world_object.LootReference = loot;
		world_object.SpawnSource = spawn_source;
		m_objects.Add(world_object);
		return world_object;
	}

	/// <summary>
	/// Collects a spawned object that reached the bin: its loot is acquired and the object removed.
	/// </summary>
	public void acquire(WorldObject world_object)
	{
		if (!m_objects.Remove(world_object))
		{
			return;
		}
		world_object.LootReference.on_acquisition(world_object.AcquisitionType, world_object.ScreenPosition, world_object.Position, world_object.GrabsElapsed);
		Destroy(world_object.gameObject);
	}

	private static string get_save_key(MachineType machine_type, int index)
	{
		return Machine.get_save_key_base(machine_type) + "WorldObject[" + index.ToString("00") + "]::";
	}

	private static string get_count_save_key(MachineType machine_type)
	{
		return Machine.get_save_key_base(machine_type) + "WorldObjectCount";
	}

	public void save_spawned_objects(MachineType machine_type, WorldObjectSaveData[] objects)
	{
		int count = objects == null ? 0 : objects.Length;
		SaveSystem.set_int(get_count_save_key(machine_type), count);
		for (int i = 0; i < count; i++)
		{
			objects[i].save(get_save_key(machine_type, i));
		}
	}

	public void save_current_objects()
	{
		if (m_machine != null)
		{
			save_spawned_objects(m_machine.MachineType, m_objects.ConvertAll(x => x.SaveData).ToArray());
		}
	}

	/// <summary>
	/// Takes the machine's logic and spawns the machine's saved objects where they were saved.
	/// </summary>
	public void setup_machine(Machine machine, MachineLogic logic)
	{
		m_machine = machine;
		m_logic = logic;
		int count = SaveSystem.get_int(get_count_save_key(machine.MachineType), 0);
		for (int i = 0; i < count; i++)
		{
			WorldObjectSaveData data = WorldObjectSaveData.load(get_save_key(machine.MachineType, i));
			LootBase loot = GameHelperPC2.get_loot(data.LootID);
			WorldObject world_object = loot == null ? null : create(loot, SpawnSource.Normal);
			if (world_object != null)
			{
				world_object.apply_data(data);
			}
		}
	}

	public void clear_objects()
	{
		foreach (WorldObject world_object in m_objects)
		{
			Destroy(world_object.gameObject);
		}
		m_objects.Clear();
		m_queue.Clear();
	}
}
