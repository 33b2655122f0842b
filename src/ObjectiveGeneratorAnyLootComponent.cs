/*
 * Holds an ObjectiveGeneratorAnyLoot configured in the inspector and exposes it through the
 * Generator property.
 */
using UnityEngine; 

public class ObjectiveGeneratorAnyLootComponent : ObjectiveGeneratorBaseComponent
{
	#region Inspector Variables
	[SerializeField] private ObjectiveGeneratorAnyLoot m_generator;
	#endregion

	#region Properties
	public override ObjectiveGeneratorBase Generator { get { return m_generator; } }
	#endregion
}
