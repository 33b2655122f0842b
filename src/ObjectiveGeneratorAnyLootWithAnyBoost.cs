/*
 * Creates ObjectiveAnyLootWithAnyBoost objectives from this generator's ID, base skip cost and an
 * amount from generate_amount.
 */
using UnityEngine; 
using System; 

[Serializable]
public class ObjectiveGeneratorAnyLootWithAnyBoost : ObjectiveGeneratorScalingAmountBase
{
	public override ObjectiveBase generate()
	{
		return new ObjectiveAnyLootWithAnyBoost(m_unique_id, m_base_skip_cost, generate_amount());
	}

	public override Type ObjectiveType { get { return typeof(ObjectiveAnyLootWithAnyBoost); } }
}
