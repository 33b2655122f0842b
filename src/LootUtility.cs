/*
 * Returns a configured utility weight for loot, or zero while any LootUtilityBlocker on the same
 * object is active.
 */
using UnityEngine;

public class LootUtility : MonoBehaviour
{
	[SerializeField] private float m_utility = 0;
	
	private LootUtilityBlocker[] m_blockers = null;
	
	private void Awake()
	{
		// Blockers are fetched once here, so Value relies on Awake having run first.
		m_blockers = GetComponents<LootUtilityBlocker>();
	}
	
	public virtual void setup(LootBase loot)
	{
	}
	
	public virtual float Value
	{
		get
		{
			for (int i = 0; i < m_blockers.Length; ++i)
			{
				if (m_blockers[i].IsActive)
				{
					return 0f;
				}
			}
			return m_utility;
		}
	}
}
