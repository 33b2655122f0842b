using UnityEngine;

public static class MathHelper
{
	public static readonly Vector2 VECTOR2_ZERO = new Vector2(0f, 0f);
	public static readonly Vector3 VECTOR3_ZERO = new Vector3(0f, 0f, 0f);

	/// <summary>
	/// True when min &lt;= value &lt; max, the range of an index into a collection of max items.
	/// </summary>
	public static bool within(int value, int min, int max)
	{
		return value >= min && value < max;
	}
}
