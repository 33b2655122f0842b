/*
 * Creates ObjectiveAnyCapsule objectives with this generator's ID, its base skip cost and an
 * amount from generate_amount in the scaling base.
 */
using UnityEngine; 
using System; 

[Serializable]
public class ObjectiveGeneratorAnyCapsule : ObjectiveGeneratorScalingAmountBase
{
	#region Subclass
	public override ObjectiveBase generate()
	{
		return new ObjectiveAnyCapsule(m_unique_id, m_base_skip_cost, generate_amount());
	}

	public override Type ObjectiveType { get { return typeof(ObjectiveAnyCapsule); } }
	#endregion
}
