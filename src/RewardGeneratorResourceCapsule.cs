using System;
using UnityEngine;

/// <summary>
/// A resource capsule's payment: a random amount from MinAmount to MaxAmount.
/// </summary>
[Serializable]
public class RewardGeneratorResourceCapsule : RewardGeneratorBase
{
	[SerializeField] private PlayerResourceType m_type;
	[SerializeField] private int m_min_amount;
	[SerializeField] private int m_max_amount;

	public PlayerResourceType Type { get { return m_type; } }
	public int MinAmount { get { return m_min_amount; } }
	public int MaxAmount { get { return m_max_amount; } }

	public override RewardBase generate()
	{
		return new RewardResource(m_type, UnityEngine.Random.Range(m_min_amount, m_max_amount + 1), PlayerResourceSource.Bin);
	}
}
