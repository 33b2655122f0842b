using System;
using UnityEngine;

/// <summary>
/// A spawned object as saved: which loot it is, where it lies and the grabs made while it was in.
/// </summary>
[Serializable]
public class WorldObjectSaveData
{
	[SerializeField] private string m_loot_id;
	[SerializeField] private Vector3 m_position;
	[SerializeField] private Vector3 m_rotation;
	[SerializeField] private int m_grabs_elapsed;

	public WorldObjectSaveData()
	{
	}

	public WorldObjectSaveData(WorldObject world_object)
	{
		m_loot_id = world_object.LootReference.UniqueID;
		m_position = world_object.Position;
		m_rotation = world_object.transform.rotation.eulerAngles;
		m_grabs_elapsed = world_object.GrabsElapsed;
	}

	public WorldObjectSaveData(string loot_id, Vector3 position, Vector3 rotation, int grabs_elapsed)
	{
		m_loot_id = loot_id;
		m_position = position;
		m_rotation = rotation;
		m_grabs_elapsed = grabs_elapsed;
	}

	public string LootID { get { return m_loot_id; } }
	public Vector3 Position { get { return m_position; } }
	public Vector3 Rotation { get { return m_rotation; } }
	public int GrabsElapsed { get { return m_grabs_elapsed; } }

	public void save(string save_key)
	{
		SaveSystem.set_string(save_key + "LootID", m_loot_id);
		save_vector(save_key + "Position", m_position);
		save_vector(save_key + "Rotation", m_rotation);
		SaveSystem.set_int(save_key + "GrabsElapsed", m_grabs_elapsed);
	}

	public static WorldObjectSaveData load(string save_key)
	{
		return new WorldObjectSaveData(SaveSystem.get_string(save_key + "LootID"), load_vector(save_key + "Position"), load_vector(save_key + "Rotation"), SaveSystem.get_int(save_key + "GrabsElapsed"));
	}

	private static void save_vector(string key, Vector3 value)
	{
		SaveSystem.set_float(key + "X", value.x);
		SaveSystem.set_float(key + "Y", value.y);
		SaveSystem.set_float(key + "Z", value.z);
	}

	private static Vector3 load_vector(string key)
	{
		return new Vector3(SaveSystem.get_float(key + "X"), SaveSystem.get_float(key + "Y"), SaveSystem.get_float(key + "Z"));
	}
}
