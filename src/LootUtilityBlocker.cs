/*
 * Base for conditions that zero out a LootUtility while IsActive is true.
 */
using UnityEngine;

public abstract class LootUtilityBlocker : MonoBehaviour
{
	public abstract bool IsActive
	{
		get;
	}
}
