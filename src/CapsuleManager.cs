using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The capsules under this object and the player level at which each capsule type unlocks (a type
/// with no entry is unlocked from the start).
/// </summary>
public class CapsuleManager : MonoBehaviourSingleton<CapsuleManager>
{
	[Serializable]
	public class CapsuleUnlock
	{
		public CapsuleType m_capsule_type;
		public int m_unlock_level;
	}

	[SerializeField] private List<CapsuleUnlock> m_unlocks = new List<CapsuleUnlock>();

	public List<LootCapsule> Capsules { get; private set; }

	private void Awake()
	{
		MonoBehaviourSingleton<CapsuleManager>.Instance = this;
		Capsules = new List<LootCapsule>(GetComponentsInChildren<LootCapsule>(true));
	}

	public void on_setup()
	{
		Capsules.ForEach(x => x.on_setup());
	}

	public bool is_unlocked(CapsuleType capsule_type)
	{
		CapsuleUnlock unlock = m_unlocks.Find(x => x.m_capsule_type == capsule_type);
		return unlock == null || MonoBehaviourSingleton<Player>.Instance.Level >= unlock.m_unlock_level;
	}

	/// <summary>
	/// The capsules of the machine being played.
	/// </summary>
	public List<LootCapsule> get_current_capsules()
	{
		Machine machine = MachineManager.CurrentMachine;
		return machine == null ? new List<LootCapsule>() : Capsules.FindAll(x => x.MachineType == machine.MachineType);
	}
}
