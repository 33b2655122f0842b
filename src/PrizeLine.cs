/*
 * Tracks one prize line's level, saved under a key built from the machine's save key base and the
 * line type's number. check_complete runs after a prize is acquired. It reads the line's prizes
 * from PrizeManager and, when all of them have reached their current threshold, raises the level
 * by one and announces it.
 */
using System;
using UnityEngine;

/// <summary>
/// One prize line of a machine. It levels up when every prize on it has reached its current bonus
/// threshold, until m_max_level.
/// </summary>
[Serializable]
public class PrizeLine
{
	[SerializeField] private MachineType m_machine_type;
	[SerializeField] private PrizeLineType m_prize_line_type;
	[SerializeField] private int m_max_level;

	public static event Action<PrizeLine, AcquisitionType> on_prize_line_complete_event;

	public int Level { get; private set; }

	public bool IsMaxed
	{
		get { return Level >= m_max_level; }
	}

	public MachineType MachineType
	{
		get { return m_machine_type; }
	}

	public PrizeLineType PrizeLineType
	{
		get { return m_prize_line_type; }
	}

	private string LevelSaveKey
	{
		get { return Machine.get_save_key_base(m_machine_type) + "PrizeLine[" + (int)m_prize_line_type + "]::Level"; }
	}

	public void check_complete(AcquisitionType acquisition_type)
	{
		if (IsMaxed)
		{
			return;
		}
		// Any prize below its threshold stops the check and leaves the level unchanged. A line
		// with no matching prizes passes the loop.
		foreach (LootPrize prize in MonoBehaviourSingleton<PrizeManager>.Instance.get_prizes(m_machine_type, m_prize_line_type, SortType.None))
		{
			if (prize.PrizeCount < prize.CurrentBonusLevelThreshold)
			{
				return;
			}
		}
		Level++;
		if (on_prize_line_complete_event != null)
		{
			on_prize_line_complete_event(this, acquisition_type);
		}
	}

	public void load()
	{
		// A missing key loads level 0.
		Level = SaveSystem.get_int(LevelSaveKey, 0);
	}

	public void save()
	{
		SaveSystem.set_int(LevelSaveKey, Level);
	}
}
