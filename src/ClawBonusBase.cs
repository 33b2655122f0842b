using System;
using UnityEngine;

/// <summary>
/// A claw's bonus. The grab that procs it is not part of these scripts; proc raises
/// on_claw_proc_event for those who count procs.
/// </summary>
public class ClawBonusBase : MonoBehaviour
{
	[SerializeField] private ClawBonusType m_bonus_type;

	public static event Action<ClawBonusBase> on_claw_proc_event;

	public ClawBonusType BonusType
	{
		get { return m_bonus_type; }
	}

	public void proc()
	{
		if (on_claw_proc_event != null)
		{
			on_claw_proc_event(this);
		}
	}
}
