using System;
using UnityEngine;

/// <summary>
/// A resource reward whose amount grows with the player level (ScalingRewardData).
/// </summary>
[Serializable]
public class RewardGeneratorResourceScaling : RewardGeneratorBase
{
	[SerializeField] private PlayerResourceType m_resource_type;
	[SerializeField] private ScalingRewardData m_scaling_data;

	public PlayerResourceSource Source { get; set; }

	public override RewardBase generate()
	{
		return generate(MonoBehaviourSingleton<Player>.Instance.Level);
	}

	public RewardBase generate(int level)
	{
		ScalingRewardData data = m_scaling_data;
		float value = data.base_value + data.level_multipilier * Mathf.Pow(level, data.level_exponent);
		if (data.difficulty_rating > 0f)
		{
			value *= Mathf.Pow(data.difficulty_rating, data.value_exponent);
		}
		return new RewardResource(m_resource_type, scale(value, data.value_range, data.ceiling_multiple), Source);
	}

	/// <summary>
	/// Varies value at random by up to value_range of itself, then rounds up to a multiple of
	/// ceiling_multiple (when above 0).
	/// </summary>
	public static int scale(float value, float value_range, int ceiling_multiple)
	{
		value *= UnityEngine.Random.Range(1f - value_range, 1f + value_range);
		int multiple = Mathf.Max(ceiling_multiple, 1);
		return Mathf.CeilToInt(value / multiple) * multiple;
	}
}
