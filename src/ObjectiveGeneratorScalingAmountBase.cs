using System;
using UnityEngine;

/// <summary>
/// An objective generator whose required amount grows with the player level.
/// </summary>
[Serializable]
public abstract class ObjectiveGeneratorScalingAmountBase : ObjectiveGeneratorBase
{
	[SerializeField] protected ScalingObjectiveData m_scaling_data;

	protected int generate_amount()
	{
		ScalingObjectiveData data = m_scaling_data;
		float value = data.base_value + data.level_multipilier * Mathf.Pow(MonoBehaviourSingleton<Player>.Instance.Level, data.level_exponent);
		return Mathf.Max(1, RewardGeneratorResourceScaling.scale(value, data.value_range, data.ceiling_multiple));
	}
}
