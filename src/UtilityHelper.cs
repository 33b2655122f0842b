using System.Collections.Generic;

public static class UtilityHelper
{
	/// <summary>
	/// Picks an entry at random, weighted by its Utility; entries of 0 or less are never picked, and
	/// with none above 0 the result is the default value.
	/// </summary>
	public static T get_random_object<T>(List<T> objects) where T : IUtilityObject
	{
		float total = 0f;
		foreach (T obj in objects)
		{
			total += System.Math.Max(obj.Utility, 0f);
		}
		if (total <= 0f)
		{
			return default(T);
		}
		float pick = UnityEngine.Random.Range(0f, total);
		T last = default(T);
		foreach (T obj in objects)
		{
			if (obj.Utility <= 0f)
			{
				continue;
			}
			last = obj;
			pick -= obj.Utility;
			if (pick < 0f)
			{
				return obj;
			}
		}
		return last;
	}
}
