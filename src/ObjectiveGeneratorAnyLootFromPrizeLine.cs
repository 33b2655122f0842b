/*
 * Creates ObjectiveAnyLootFromPrizeLine objectives for one fixed machine and prize line. The
 * amount is also fixed, and all three are set in the inspector rather than scaled.
 */
using UnityEngine; 
using System; 

[Serializable]
public class ObjectiveGeneratorAnyLootFromPrizeLine : ObjectiveGeneratorBase
{
	#region Inspector Variables
	[SerializeField] private MachineType m_machine_type;
	[SerializeField] private PrizeLineType m_prize_line_type;
	[SerializeField] private int m_amount;
	#endregion

	#region Subclass
	public override ObjectiveBase generate()
	{
		return new ObjectiveAnyLootFromPrizeLine(m_unique_id, m_base_skip_cost, m_amount, m_machine_type, m_prize_line_type);
	}

	public override bool IsGeneratorActive
	{ 
		get
		{
			PrizeLine prize_line = MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_line(m_machine_type, m_prize_line_type);
			// The generator is inactive while a machine unlock is imminent or once the configured
			// prize line is maxed.
			return !MonoBehaviourSingleton<MachineManager>.Instance.is_machine_unlock_imminent() && !prize_line.IsMaxed;
		}
	}

	public override Type ObjectiveType { get { return typeof(ObjectiveAnyLootFromPrizeLine); } }
	#endregion
}
