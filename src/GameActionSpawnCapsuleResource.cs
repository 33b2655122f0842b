/*
 * Spawns the first current capsule that is a resource capsule rewarding m_resource_type; when none
 * matches, nothing spawns.
 */
using System;
using UnityEngine;

/// <summary>
/// Drops the current machine's resource capsule of m_resource_type.
/// </summary>
[Serializable]
public class GameActionSpawnCapsuleResource : IMissionSource
{
	[SerializeField] private PlayerResourceType m_resource_type;

	private SpawnSource m_spawn_source = SpawnSource.Normal;

	public void apply_mission_source_type()
	{
		// Once this is called, every later activate spawns with the MissionAction source instead
		// of Normal.
		m_spawn_source = SpawnSource.MissionAction;
	}

	public void activate()
	{
		LootCapsule capsule = MonoBehaviourSingleton<CapsuleManager>.Instance.get_current_capsules().Find(x => x is LootCapsuleResource && ((LootCapsuleResource)x).RewardGenerator.Type == m_resource_type);
		if (capsule != null)
		{
			MonoBehaviourSingleton<WorldObjectFactory>.Instance.spawn(capsule, m_spawn_source, false);
		}
	}
}
