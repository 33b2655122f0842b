/*
 * Holds an ObjectiveGeneratorAnyCapsuleBoost configured in the inspector and exposes it through
 * Generator as an ObjectiveGeneratorBase.
 */
using UnityEngine; 

public class ObjectiveGeneratorAnyCapsuleBoostComponent : ObjectiveGeneratorBaseComponent
{
	#region Inspector Variables
	[SerializeField] private ObjectiveGeneratorAnyCapsuleBoost m_generator;
	#endregion

	#region Properties
	public override ObjectiveGeneratorBase Generator { get { return m_generator; } }
	#endregion
}
