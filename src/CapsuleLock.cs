using System;
using UnityEngine;

/// <summary>
/// A capsule's own lock: open from m_unlock_level on.
/// </summary>
[Serializable]
public class CapsuleLock
{
	[SerializeField] private int m_unlock_level;

	public bool IsUnlocked
	{
		get { return MonoBehaviourSingleton<Player>.Instance.Level >= m_unlock_level; }
	}
}
