using UnityEngine;

public static class ResourceManager
{
	/// <summary>
	/// The prefab that resource_id names, or null for none.
	/// </summary>
	public static GameObject load_prefab(ResourceID resource_id)
	{
		if (resource_id == null || resource_id.ID == 0)
		{
			return null;
		}
		return Resources.Load(resource_id.Path) as GameObject;
	}
}
