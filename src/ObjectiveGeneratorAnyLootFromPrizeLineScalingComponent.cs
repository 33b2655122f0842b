/*
 * Holds an ObjectiveGeneratorAnyLootFromPrizeLineScaling configured in the inspector and exposes
 * it through Generator as an ObjectiveGeneratorBase.
 */
using UnityEngine; 

public class ObjectiveGeneratorAnyLootFromPrizeLineScalingComponent : ObjectiveGeneratorBaseComponent
{
	#region Inspector Variables
	[SerializeField] private ObjectiveGeneratorAnyLootFromPrizeLineScaling m_generator;
	#endregion

	#region Properties
	public override ObjectiveGeneratorBase Generator { get { return m_generator; } }
	#endregion
}
