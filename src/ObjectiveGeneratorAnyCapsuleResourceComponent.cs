/*
 * Holds an ObjectiveGeneratorAnyCapsuleResource configured in the inspector and exposes it through
 * Generator as an ObjectiveGeneratorBase.
 */
using UnityEngine; 

public class ObjectiveGeneratorAnyCapsuleResourceComponent : ObjectiveGeneratorBaseComponent
{
	#region Inspector Variables
	[SerializeField] private ObjectiveGeneratorAnyCapsuleResource m_generator;
	#endregion

	#region Properties
	public override ObjectiveGeneratorBase Generator { get { return m_generator; } }
	#endregion
}
