/*
 * Blocks utility when the player's level compares to the configured level under the configured
 * CompareType.
 */
using UnityEngine;

public class LootUtilityBlockerPlayerLevel : LootUtilityBlocker
{
	[SerializeField] private int m_player_level = 0;
	[SerializeField] private CompareType m_compare_type = CompareType.Equal;
	
	public override bool IsActive
	{
		get
		{
			// The player's level is passed first and the configured level second.
			return GameHelper.compare(MonoBehaviourSingleton<Player>.Instance.Level, m_player_level, m_compare_type);
		}
	}
}
