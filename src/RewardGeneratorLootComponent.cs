/*
 * Exposes a loot reward generator in the scene; its owner calls one apply method to mark the loot
 * as a mission or mystery reward.
 */
using UnityEngine;

public class RewardGeneratorLootComponent : RewardGeneratorBaseComponent, IMissionSource, IMysteryRewardSource
{
	[SerializeField] private RewardGeneratorLoot m_generator;

	public override RewardGeneratorBase Generator { get { return m_generator; } }

	public void apply_mission_source_type()
	{
		m_generator.AcquisitionType = AcquisitionType.MissionReward;
	}

	public void apply_mystery_reward_source_type()
	{
		m_generator.AcquisitionType = AcquisitionType.MysteryReward;
	}
}
