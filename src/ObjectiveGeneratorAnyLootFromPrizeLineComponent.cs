/*
 * Holds an ObjectiveGeneratorAnyLootFromPrizeLine configured in the inspector and exposes it
 * through Generator as an ObjectiveGeneratorBase.
 */
using UnityEngine; 

public class ObjectiveGeneratorAnyLootFromPrizeLineComponent : ObjectiveGeneratorBaseComponent
{
	#region Inspector Variables
	[SerializeField] private ObjectiveGeneratorAnyLootFromPrizeLine m_generator;
	#endregion

	#region Properties
	public override ObjectiveGeneratorBase Generator { get { return m_generator; } }
	#endregion
}
