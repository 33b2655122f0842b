/*
 * Exposes a scaling resource reward generator in the scene; its owner calls one apply method to
 * set the payment source.
 */
using UnityEngine;

public class RewardGeneratorResourceScalingComponent : RewardGeneratorBaseComponent, IMissionSource, IMysteryRewardSource
{
	[SerializeField] private RewardGeneratorResourceScaling m_generator;

	public override RewardGeneratorBase Generator { get { return m_generator; } }

	public void apply_mission_source_type()
	{
		m_generator.Source = PlayerResourceSource.Mission;
	}

	public void apply_mystery_reward_source_type()
	{
		m_generator.Source = PlayerResourceSource.MysteryReward;
	}
}
