using System;
using UnityEngine;

/// <summary>
/// Drops a loot, by id, into the current machine.
/// </summary>
[Serializable]
public class GameActionSpawnLoot : IMissionSource
{
	[SerializeField] private string m_loot_id;

	private SpawnSource m_spawn_source = SpawnSource.Normal;

	public void apply_mission_source_type()
	{
		m_spawn_source = SpawnSource.MissionAction;
	}

	public void activate()
	{
		LootBase loot = GameHelperPC2.get_loot(m_loot_id);
		if (loot != null)
		{
			MonoBehaviourSingleton<WorldObjectFactory>.Instance.spawn(loot, m_spawn_source, false);
		}
	}
}
