using System;
using UnityEngine;

/// <summary>
/// Makes rewards. Its Utility weighs it against other generators: claiming its reward slides the
/// utility down by m_utility_slide (not below m_min_utility), passing it over slides it back up to
/// m_base_utility. The utility is saved per owner id.
/// </summary>
[Serializable]
public abstract class RewardGeneratorBase : IUtilityObject
{
	[SerializeField] protected string m_unique_id;
	[SerializeField] private float m_base_utility = 1f;
	[SerializeField] private float m_min_utility = 0.1f;
	[SerializeField] private float m_utility_slide = 0f;

	private float? m_utility;

	public float Utility
	{
		get { return m_utility ?? m_base_utility; }
	}

	public abstract RewardBase generate();

	public void slide_utility(bool claimed)
	{
		m_utility = claimed ? Mathf.Max(m_min_utility, Utility - m_utility_slide) : Mathf.Min(m_base_utility, Utility + m_utility_slide);
	}

	private string get_utility_save_key(string owner_id)
	{
		return "RewardGenerator[" + owner_id + "::" + m_unique_id + "]::Utility";
	}

	public void load(string owner_id)
	{
		m_utility = SaveSystem.get_float(get_utility_save_key(owner_id), m_base_utility);
	}

	public void save(string owner_id)
	{
		SaveSystem.set_float(get_utility_save_key(owner_id), Utility);
	}
}
