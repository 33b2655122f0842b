/*
 * Holds an ObjectiveGeneratorAnyClaw configured in the inspector and exposes it through the
 * Generator property.
 */
using UnityEngine; 

public class ObjectiveGeneratorAnyClawComponent : ObjectiveGeneratorBaseComponent
{
	#region Inspector Variables
	[SerializeField] private ObjectiveGeneratorAnyClaw m_generator;
	#endregion

	#region Properties
	public override ObjectiveGeneratorBase Generator { get { return m_generator; } }
	#endregion
}
