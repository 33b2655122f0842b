/*
 * Keeps the amount of each player resource in memory, fills it either from saved values or from
 * the scene's starting amounts, and writes it back through SaveSystem. Every add or removal goes
 * through change_amount, which stores the new total and raises on_amount_changed_event with the
 * signed change; Player listens to this event to raise its level from XP. A type that was never
 * set reads as 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's amount of each resource. A first session starts with the scene's starting amounts.
/// </summary>
public class PlayerResourceManager : MonoBehaviourSingleton<PlayerResourceManager>
{
	[SerializeField] private PlayerResourceChangeData[] m_starting_amounts = null;

	private Dictionary<PlayerResourceType, int> m_amounts = new Dictionary<PlayerResourceType, int>();

	/// signature: void(type, change, source); change is negative for a removal.
	public static event Action<PlayerResourceType, int, PlayerResourceSource> on_amount_changed_event;

	private void Awake()
	{
		MonoBehaviourSingleton<PlayerResourceManager>.Instance = this;
	}

	private static string get_save_key(PlayerResourceType resource_type)
	{
		return "PlayerResource::" + resource_type;
	}

	public void load()
	{
		m_amounts.Clear();
		// Starting amounts apply only when no XP key is saved yet. A loaded state that already has
		// XP reads its saved values instead of granting the starting amounts again.
		if (Main.IsFirstSession && !SaveSystem.has_key(get_save_key(PlayerResourceType.XP), SaveKeyType.Other) && m_starting_amounts != null)
		{
			foreach (PlayerResourceChangeData start in m_starting_amounts)
			{
				// Adding to get_amount lets duplicate entries for one type add up. For example,
				// two Coins entries of 100 and 50 start at 150. These fills raise no change event.
				m_amounts[start.ResourceType] = get_amount(start.ResourceType) + start.ChangeAmount;
			}
			return;
		}
		foreach (PlayerResourceType resource_type in Enum.GetValues(typeof(PlayerResourceType)))
		{
			// A type with no saved key loads as 0.
			m_amounts[resource_type] = SaveSystem.get_int(get_save_key(resource_type), 0);
		}
	}

	public void save()
	{
		foreach (PlayerResourceType resource_type in Enum.GetValues(typeof(PlayerResourceType)))
		{
			SaveSystem.set_int(get_save_key(resource_type), get_amount(resource_type));
		}
	}

	public int get_amount(PlayerResourceType resource_type)
	{
		int amount;
		return m_amounts.TryGetValue(resource_type, out amount) ? amount : 0;
	}

	public void add_amount(PlayerResourceType resource_type, int amount, PlayerResourceSource source)
	{
		change_amount(resource_type, amount, source);
	}

	/// <summary>
	/// Removes the change's amount; refused, with nothing changed, when the player has less.
	/// </summary>
	public bool remove_amount(PlayerResourceChangeData change, PlayerResourceSource source)
	{
		// An equal amount passes: holding 100 against a cost of 100 leaves 0.
		if (get_amount(change.ResourceType) < change.ChangeAmount)
		{
			return false;
		}
		change_amount(change.ResourceType, -change.ChangeAmount, source);
		return true;
	}

	private void change_amount(PlayerResourceType resource_type, int change, PlayerResourceSource source)
	{
		// The event goes out after the store, so listeners that read get_amount see the new total.
		m_amounts[resource_type] = get_amount(resource_type) + change;
		if (on_amount_changed_event != null)
		{
			on_amount_changed_event(resource_type, change, source);
		}
	}
}
