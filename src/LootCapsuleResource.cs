/*
 * Capsule that pays out a generated resource amount on top of the base rewards, except when it
 * comes from the prize wheel or a mission reward. Its display name is built from the generator's
 * amount range and resource type.
 */
using UnityEngine;
using System.Collections.Generic;

public class LootCapsuleResource : LootCapsule
{
	[SerializeField] private RewardGeneratorResourceCapsule m_reward_generator = null;
	
	protected override List<RewardBase> activate_rewards(AcquisitionType acquisition_type)
	{
		List<RewardBase> rewards = base.activate_rewards(acquisition_type);
		// For these two acquisition types no extra resource reward is generated or activated.
		if (acquisition_type != AcquisitionType.PrizeWheel &&
		    acquisition_type != AcquisitionType.MissionReward)
		{
			RewardBase reward = RewardGenerator.generate();
			reward.activate();
			rewards.Add(reward);
		}
		return rewards;
	}
	
	public override string ToString()
	{
		return string.Format("{0} ({1})", UniqueID, DisplayName);
	}
	
	public override CapsuleType CapsuleType
	{
		get
		{
			return CapsuleType.Resource;
		}
	}
	
	public override string DisplayName
	{
		get
		{
			// For a fixed amount, only the amount and type are shown.
			if (RewardGenerator.MinAmount == RewardGenerator.MaxAmount)
			{
				return StringDefinitions.build_string(RewardGenerator.Type, RewardGenerator.MaxAmount);
			}
			// With MinAmount 10 and MaxAmount 50, this gives "10 to " followed by the built string
			// for 50 of the type.
			return string.Format("{0} to {1}", RewardGenerator.MinAmount, StringDefinitions.build_string(RewardGenerator.Type, RewardGenerator.MaxAmount));
		}
	}
	
	public RewardGeneratorResourceCapsule RewardGenerator
	{
		get
		{
			return m_reward_generator;
		}
	}
}
