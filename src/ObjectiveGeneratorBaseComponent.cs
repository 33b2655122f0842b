using UnityEngine;

/// <summary>
/// Puts an objective generator in the scene, under a mission generator.
/// </summary>
public abstract class ObjectiveGeneratorBaseComponent : MonoBehaviour
{
	public abstract ObjectiveGeneratorBase Generator { get; }
}
