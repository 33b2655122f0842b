/*
 * Creates ObjectiveAnyCapsuleResource objectives from this generator's ID, base skip cost and a
 * scaled amount. ObjectiveType reports the class it produces.
 */
using UnityEngine; 
using System; 

[Serializable]
public class ObjectiveGeneratorAnyCapsuleResource : ObjectiveGeneratorScalingAmountBase
{
	public override ObjectiveBase generate()
	{
		return new ObjectiveAnyCapsuleResource(m_unique_id, m_base_skip_cost, generate_amount());
	}

	public override Type ObjectiveType { get { return typeof(ObjectiveAnyCapsuleResource); } }
}
