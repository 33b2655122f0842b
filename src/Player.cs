using System;
using UnityEngine;

/// <summary>
/// The player's level, worked out from XP: m_level_xp_thresholds[i] is the total XP at which level
/// i + 2 starts (level 1 starts at 0 XP).
/// </summary>
public class Player : MonoBehaviourSingleton<Player>
{
	[SerializeField] private int[] m_level_xp_thresholds = null;

	public static event Action<int> on_level_increased_event;

	public int Level { get; private set; }

	public int MaxLevel
	{
		get { return m_level_xp_thresholds.Length + 1; }
	}

	private void Awake()
	{
		MonoBehaviourSingleton<Player>.Instance = this;
		Level = 1;
	}

	public void on_setup()
	{
		PlayerResourceManager.on_amount_changed_event += on_amount_changed_listener;
	}

	public void load()
	{
		Level = get_level_from_xp(MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.XP));
	}

	public int get_level_from_xp(int xp)
	{
		int level = 1;
		while (level - 1 < m_level_xp_thresholds.Length && xp >= m_level_xp_thresholds[level - 1])
		{
			level++;
		}
		return level;
	}

	/// <summary>
	/// How far xp is through its level, from 0 at the level's threshold towards 1 at the next one;
	/// 1 at the top level.
	/// </summary>
	public float get_progress_from_xp(int xp)
	{
		int level = get_level_from_xp(xp);
		if (level >= MaxLevel)
		{
			return 1f;
		}
		int start = level > 1 ? m_level_xp_thresholds[level - 2] : 0;
		int end = m_level_xp_thresholds[level - 1];
		return (xp - start) / (float)(end - start);
	}

	private void on_amount_changed_listener(PlayerResourceType resource_type, int change, PlayerResourceSource source)
	{
		if (resource_type != PlayerResourceType.XP)
		{
			return;
		}
		int new_level = get_level_from_xp(MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.XP));
		while (Level < new_level)
		{
			Level++;
			if (on_level_increased_event != null)
			{
				on_level_increased_event(Level);
			}
		}
	}

	private void OnDestroy()
	{
		PlayerResourceManager.on_amount_changed_event -= on_amount_changed_listener;
	}
}
