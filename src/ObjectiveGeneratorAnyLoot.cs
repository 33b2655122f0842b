/*
 * Creates ObjectiveAnyLoot objectives from this generator's ID, base skip cost and a scaled
 * amount.
 */
using UnityEngine; 
using System; 

[Serializable]
public class ObjectiveGeneratorAnyLoot : ObjectiveGeneratorScalingAmountBase
{
	public override ObjectiveBase generate()
	{
		return new ObjectiveAnyLoot(m_unique_id, m_base_skip_cost, generate_amount());
	}

	public override Type ObjectiveType { get { return typeof(ObjectiveAnyLoot); } }
}
