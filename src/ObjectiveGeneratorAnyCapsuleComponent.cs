/*
 * Holds an ObjectiveGeneratorAnyCapsule configured in the inspector and exposes it through the
 * Generator property.
 */
using UnityEngine; 

public class ObjectiveGeneratorAnyCapsuleComponent : ObjectiveGeneratorBaseComponent
{
	#region Inspector Variables
	[SerializeField] private ObjectiveGeneratorAnyCapsule m_generator;
	#endregion

	#region Properties
	public override ObjectiveGeneratorBase Generator { get { return m_generator; } }
	#endregion
}
