using System;
using UnityEngine;

/// <summary>
/// Gives one loot, acquired the way its owner sets (mission or mystery reward).
/// </summary>
[Serializable]
public class RewardGeneratorLoot : RewardGeneratorBase
{
	[SerializeField] private string m_loot_id;

	public AcquisitionType AcquisitionType { get; set; }

	public override RewardBase generate()
	{
		return new RewardLoot(m_loot_id, AcquisitionType);
	}
}
