/*
 * Holds a resource type, an amount and a source, pays them to PlayerResourceManager when
 * activated, and saves or restores them under keys built from a caller's save key. Source is
 * virtual, so RewardResourceBin can pin it to Bin.
 */
using System;
using UnityEngine;

/// <summary>
/// An amount of a player resource, paid with its source when activated.
/// </summary>
[Serializable]
public class RewardResource : RewardBase
{
	[SerializeField] private PlayerResourceType m_resource_type;
	[SerializeField] private int m_amount;

	public RewardResource()
	{
	}

	public RewardResource(PlayerResourceType resource_type, int amount, PlayerResourceSource source)
	{
		m_resource_type = resource_type;
		m_amount = amount;
		// Setting Source through the property lets a subclass override decide; RewardResourceBin
		// ignores the value and stays Bin.
		Source = source;
	}

	public RewardResource(string save_key)
	{
		// Missing keys give an Invalid type and source and an amount of 0, so a reward saved with
		// nothing loads as a zero payment.
		m_resource_type = SaveSystem.get_enum<PlayerResourceType>(save_key + "ResourceType", PlayerResourceType.Invalid);
		m_amount = SaveSystem.get_int(save_key + "Amount", 0);
		Source = SaveSystem.get_enum<PlayerResourceSource>(save_key + "Source", PlayerResourceSource.Invalid);
	}

	public PlayerResourceType ResourceType
	{
		get { return m_resource_type; }
	}

	public int Amount
	{
		get { return m_amount; }
	}

	public virtual PlayerResourceSource Source { get; set; }

	public override RewardType RewardType
	{
		get { return RewardType.Resource; }
	}

	public override void activate()
	{
		// Paying through add_amount raises the change event, so Player sees XP rewards and can
		// level up.
		MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(m_resource_type, m_amount, Source);
	}

	public override void save(string save_key)
	{
		// The base call writes RewardType first, under the same save_key prefix as these fields.
		base.save(save_key);
		SaveSystem.set_enum<PlayerResourceType>(save_key + "ResourceType", m_resource_type);
		SaveSystem.set_int(save_key + "Amount", m_amount);
		SaveSystem.set_enum<PlayerResourceSource>(save_key + "Source", Source);
	}
}
