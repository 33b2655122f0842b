using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class GameHelper
{
	public static bool compare(int a, int b, CompareType compare_type)
	{
		switch (compare_type)
		{
			case CompareType.Equal:
				return a == b;
			case CompareType.GreaterThan:
				return a > b;
			case CompareType.GreaterThanOrEqual:
				return a >= b;
			case CompareType.LessThan:
				return a < b;
			case CompareType.LessThanOrEqual:
				return a <= b;
		}
		return false;
	}

	/// <summary>
	/// A uniformly random entry, or the default value for a null or empty list.
	/// </summary>
	public static T get_random_entry<T>(List<T> list)
	{
		if (list == null || list.Count == 0)
		{
			return default(T);
		}
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	public static bool is_index_valid(ICollection collection, int index)
	{
		return collection != null && index >= 0 && index < collection.Count;
	}

	public static void reset_locals(Transform transform)
	{
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Calls action on owner after delay seconds; a delay of 0 still waits for the next frame.
	/// </summary>
	public static Coroutine wait_to_call(MonoBehaviour owner, Action action, float delay, bool ignore_time_scale = false)
	{
		return owner.StartCoroutine(wait_to_call_routine(action, delay));
	}

	private static IEnumerator wait_to_call_routine(Action action, float delay)
	{
		yield return new WaitForSeconds(delay);
		action();
	}
}
