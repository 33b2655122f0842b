using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The boosts under this object, by BoostType.
/// </summary>
public class BoostManager : MonoBehaviourSingleton<BoostManager>
{
	public List<Boost> Boosts { get; private set; }

	private void Awake()
	{
		MonoBehaviourSingleton<BoostManager>.Instance = this;
		Boosts = new List<Boost>(GetComponentsInChildren<Boost>(true));
	}

	public void load()
	{
		Boosts.ForEach(x => x.load());
	}

	public void save()
	{
		Boosts.ForEach(x => x.save());
	}

	public Boost get_boost(BoostType boost_type)
	{
		return Boosts.Find(x => x.BoostType == boost_type);
	}

	public List<Boost> get_active_boosts()
	{
		return Boosts.FindAll(x => x.IsActive);
	}

	/// <summary>
	/// Activates the boost of that type; false when there is none.
	/// </summary>
	public bool try_activate_boost(BoostType boost_type, BoostActivationType activation_type)
	{
		Boost boost = get_boost(boost_type);
		if (boost == null)
		{
			return false;
		}
		boost.activate(activation_type);
		return true;
	}
}
