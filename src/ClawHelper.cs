/*
 * Creates save data for a new claw, which the caller then hands to ClawInventory.
 */
using UnityEngine;

/// <summary>
/// Makes new claws: a random bonus out of m_bonus_types, level 1.
/// </summary>
public class ClawHelper : MonoBehaviourSingleton<ClawHelper>
{
	[SerializeField] private ClawBonusType[] m_bonus_types = null;

	private void Awake()
	{
		MonoBehaviourSingleton<ClawHelper>.Instance = this;
	}

	public ClawSaveData generate_new_claw_save_data()
	{
		// A null or empty list gives Invalid; the integer Range excludes its upper bound, so any
		// index of the array can be picked.
		ClawBonusType bonus_type = m_bonus_types == null || m_bonus_types.Length == 0 ? ClawBonusType.Invalid : m_bonus_types[Random.Range(0, m_bonus_types.Length)];
		// The number comes from the current count: with 3 claws owned the new one is "Claw 4". The
		// claw is not added here.
		int number = MonoBehaviourSingleton<ClawInventory>.Instance.Claws.Count + 1;
		return new ClawSaveData("Claw " + number, bonus_type, 1);
	}
}
