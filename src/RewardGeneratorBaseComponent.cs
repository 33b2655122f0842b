using UnityEngine;

/// <summary>
/// Puts a reward generator in the scene, under a mission generator or a mystery capsule.
/// </summary>
public abstract class RewardGeneratorBaseComponent : MonoBehaviour
{
	public abstract RewardGeneratorBase Generator { get; }
}
