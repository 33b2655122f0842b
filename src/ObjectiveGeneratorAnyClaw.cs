/*
 * Creates ObjectiveAnyClaw objectives, passing the amount from generate_amount as the number of
 * claws required.
 */
using UnityEngine;
using System;

[Serializable]
public class ObjectiveGeneratorAnyClaw : ObjectiveGeneratorScalingAmountBase
{
	#region Subclass
	public override ObjectiveBase generate()
	{
		return new ObjectiveAnyClaw(m_unique_id, m_base_skip_cost, generate_amount());
	}

	public override Type ObjectiveType { get { return typeof(ObjectiveAnyClaw); } }
	#endregion
}
