using UnityEngine;

public static class GameHelperPC2
{
	/// <summary>
	/// The prize or capsule whose UniqueID is unique_id, or null.
	/// </summary>
	public static LootBase get_loot(string unique_id)
	{
		LootBase loot = null;
		if (MonoBehaviourSingleton<PrizeManager>.Instance != null)
		{
			loot = MonoBehaviourSingleton<PrizeManager>.Instance.Prizes.Find(x => x.UniqueID == unique_id);
		}
		if (loot == null && MonoBehaviourSingleton<CapsuleManager>.Instance != null)
		{
			loot = MonoBehaviourSingleton<CapsuleManager>.Instance.Capsules.Find(x => x.UniqueID == unique_id);
		}
		return loot;
	}

	/// <summary>
	/// The screen point of a transform (plus a world offset) as seen by the front camera.
	/// </summary>
	public static Vector2 screen_position(Transform transform, Vector3 offset)
	{
		Vector3 position = transform.position + offset;
		Camera front = null;
		foreach (Camera camera in Camera.allCameras)
		{
			if (front == null || camera.depth > front.depth)
			{
				front = camera;
			}
		}
		if (front != null)
		{
			position = front.WorldToScreenPoint(position);
		}
		return new Vector2(position.x, position.y);
	}
}
