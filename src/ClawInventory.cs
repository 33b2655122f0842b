/*
 * Holds the owned claws in memory, raises an event for each one added, and saves them to
 * SaveSystem as a count plus one keyed group per claw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The claws the player owns.
/// </summary>
public class ClawInventory : MonoBehaviourSingleton<ClawInventory>
{
	private const string COUNT_SAVE_KEY = "ClawInventory::Count";

	public static event Action<ClawSaveData, AcquisitionType> on_claw_added_event;

	public List<ClawSaveData> Claws { get; private set; }

	private void Awake()
	{
		MonoBehaviourSingleton<ClawInventory>.Instance = this;
		Claws = new List<ClawSaveData>();
	}

	private static string get_save_key(int index)
	{
		// The index is padded to two digits: 7 gives "ClawInventory::Claw[07]::" and 100 gives
		// "ClawInventory::Claw[100]::".
		return "ClawInventory::Claw[" + index.ToString("00") + "]::";
	}

	public void load()
	{
		// Clearing first makes a load replace the list rather than add to it.
		Claws.Clear();
		int count = SaveSystem.get_int(COUNT_SAVE_KEY, 0);
		for (int i = 0; i < count; i++)
		{
			Claws.Add(ClawSaveData.load(get_save_key(i)));
		}
	}

	public void save()
	{
		// The count limits what load reads, so groups left from an earlier, larger save stay
		// stored but are not loaded.
		SaveSystem.set_int(COUNT_SAVE_KEY, Claws.Count);
		for (int i = 0; i < Claws.Count; i++)
		{
			Claws[i].save(get_save_key(i));
		}
	}

	public void add(ClawSaveData data, AcquisitionType acquisition_type)
	{
		// Adding does not save; the claw persists only after the next save.
		Claws.Add(data);
		if (on_claw_added_event != null)
		{
			on_claw_added_event(data, acquisition_type);
		}
	}
}
