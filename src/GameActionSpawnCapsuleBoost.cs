/*
 * A mission action that drops the boost capsule of one type from the machine being played. It is
 * marked as a mission source before it runs.
 */
using System;
using UnityEngine;

/// <summary>
/// Drops the current machine's boost capsule of m_boost_type.
/// </summary>
[Serializable]
public class GameActionSpawnCapsuleBoost : IMissionSource
{
	[SerializeField] private BoostType m_boost_type;

	private SpawnSource m_spawn_source = SpawnSource.Normal;

	public void apply_mission_source_type()
	{
		// After this call, spawns are tagged as coming from a mission action instead of a normal
		// spawn.
		m_spawn_source = SpawnSource.MissionAction;
	}

	public void activate()
	{
		// The first matching capsule is used; when there is no machine or no match, nothing
		// spawns.
		LootCapsule capsule = MonoBehaviourSingleton<CapsuleManager>.Instance.get_current_capsules().Find(x => x is LootCapsuleBoost && ((LootCapsuleBoost)x).AcquisitionBoostType == m_boost_type);
		if (capsule != null)
		{
			MonoBehaviourSingleton<WorldObjectFactory>.Instance.spawn(capsule, m_spawn_source, false);
		}
	}
}
