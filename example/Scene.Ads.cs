using UnityEngine;

public static partial class Scene
{
	// The ad partners' manager; its object's name is the callback handler the adapters report to.
	static partial void build_ads()
	{
		make<AdWrapperManager>("AdWrapperManager", null);
	}
}
