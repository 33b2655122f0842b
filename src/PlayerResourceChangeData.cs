using System;
using UnityEngine;

/// <summary>
/// An amount of one player resource, as a cost or a payment.
/// </summary>
[Serializable]
public class PlayerResourceChangeData
{
	[SerializeField] private PlayerResourceType m_resource_type;
	[SerializeField] private int m_change_amount;

	public PlayerResourceChangeData()
	{
	}

	public PlayerResourceChangeData(PlayerResourceType resource_type, int change_amount)
	{
		m_resource_type = resource_type;
		m_change_amount = change_amount;
	}

	public PlayerResourceType ResourceType
	{
		get { return m_resource_type; }
	}

	public int ChangeAmount
	{
		get { return m_change_amount; }
	}
}
