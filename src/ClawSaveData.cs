/*
 * Describes one owned claw as name, bonus and level, and writes and reads them as three SaveSystem
 * values under a key prefix given by the caller.
 */
using System;
using UnityEngine;

/// <summary>
/// One claw the player owns: its name, bonus and level.
/// </summary>
[Serializable]
public class ClawSaveData
{
	[SerializeField] private string m_name;
	[SerializeField] private ClawBonusType m_bonus_type;
	/// <summary>
	/// Level 1 is also what the parameterless constructor leaves.
	/// </summary>
	[SerializeField] private int m_level = 1;

	public ClawSaveData()
	{
	}

	public ClawSaveData(string name, ClawBonusType bonus_type, int level)
	{
		m_name = name;
		m_bonus_type = bonus_type;
		m_level = level;
	}

	public string Name { get { return m_name; } }
	public ClawBonusType BonusType { get { return m_bonus_type; } }
	public int Level { get { return m_level; } }

	public void save(string save_key)
	{
		// The prefix is used as it is, so ClawInventory's "ClawInventory::Claw[00]::" gives keys
		// such as "ClawInventory::Claw[00]::Name".
		SaveSystem.set_string(save_key + "Name", m_name);
		SaveSystem.set_enum<ClawBonusType>(save_key + "BonusType", m_bonus_type);
		SaveSystem.set_int(save_key + "Level", m_level);
	}

	public static ClawSaveData load(string save_key)
	{
		// A missing bonus loads as Invalid and a missing level as 1.
		return new ClawSaveData(SaveSystem.get_string(save_key + "Name"), SaveSystem.get_enum<ClawBonusType>(save_key + "BonusType", ClawBonusType.Invalid), SaveSystem.get_int(save_key + "Level", 1));
	}
}
