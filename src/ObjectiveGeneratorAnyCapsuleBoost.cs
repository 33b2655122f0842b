/*
 * Creates ObjectiveAnyCapsuleBoost objectives from this generator's ID, base skip cost and a
 * scaled amount. ObjectiveType names the class it produces.
 */
using UnityEngine; 
using System; 

[Serializable]
public class ObjectiveGeneratorAnyCapsuleBoost : ObjectiveGeneratorScalingAmountBase
{
	public override ObjectiveBase generate()
	{
		return new ObjectiveAnyCapsuleBoost(m_unique_id, m_base_skip_cost, generate_amount());
	}

	public override Type ObjectiveType { get { return typeof(ObjectiveAnyCapsuleBoost); } }
}
