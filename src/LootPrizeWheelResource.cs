/*
 * Prize-wheel loot whose payout is an externally assigned resource reward. Activation activates
 * that reward, adds it to the base rewards and destroys this object shortly after.
 */
using UnityEngine;
using System.Collections.Generic;

public class LootPrizeWheelResource : LootBase
{
	[SerializeField] private string m_icon_name = null;
	
	public RewardResource AcquisitionReward
	{
		get; set;
	}
	
	public bool DestroyOnAcquisition
	{
		get; set;
	}
	
	public override string DisplayName
	{
		get
		{
			return StringDefinitions.build_string(AcquisitionReward);
		}
	}
	
	public override string IconName
	{
		get
		{
			return m_icon_name;
		}
	}
	
	protected override List<RewardBase> activate_rewards(AcquisitionType type)
	{
		List<RewardBase> rewards = base.activate_rewards(type);
		// AcquisitionReward must be assigned before activation, since it is used directly here and
		// in DisplayName.
		AcquisitionReward.activate();
		rewards.Add(AcquisitionReward);
		// The object is destroyed 0.1 seconds later; this call does not read DestroyOnAcquisition.
		Destroy(gameObject, 0.1f);
		return rewards;
	}
	
	protected override void check_asserts()
	{
	}
}
