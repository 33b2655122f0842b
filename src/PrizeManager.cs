/*
 * Gathers the LootPrize components under this object once in Awake, and passes setup, load and
 * save on to each of them. Lookups filter that list by machine and prize line, with an optional
 * sort by name or weight.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prizes under this object and their counts.
/// </summary>
public class PrizeManager : MonoBehaviourSingleton<PrizeManager>
{
	public List<LootPrize> Prizes { get; private set; }

	private void Awake()
	{
		MonoBehaviourSingleton<PrizeManager>.Instance = this;
		// Passing true includes inactive children, so prizes hidden at start are still set up,
		// loaded and saved.
		Prizes = new List<LootPrize>(GetComponentsInChildren<LootPrize>(true));
	}

	public void on_setup()
	{
		Prizes.ForEach(x => x.on_setup());
	}

	public void load()
	{
		Prizes.ForEach(x => x.load_count());
	}

	public void save()
	{
		Prizes.ForEach(x => x.save_count());
	}

	public List<LootPrize> get_prizes(MachineType machine_type, PrizeLineType prize_line_type, SortType sort_type)
	{
		// FindAll returns a new list, so the sort below does not reorder Prizes.
		List<LootPrize> prizes = Prizes.FindAll(x => x.MachineType == machine_type && x.PrizeLineType == prize_line_type);
		sort(prizes, sort_type);
		return prizes;
	}

	/// <summary>
	/// The prizes of the machine being played.
	/// </summary>
	public List<LootPrize> get_current_prizes()
	{
		Machine machine = MachineManager.CurrentMachine;
		// With no machine being played, this returns an empty list rather than null.
		return machine == null ? new List<LootPrize>() : Prizes.FindAll(x => x.MachineType == machine.MachineType);
	}

	/// <summary>
	/// Any other SortType, such as None, leaves the list in the order found. List.Sort is not
	/// stable, so ties may change order.
	/// </summary>
	public static void sort<T>(List<T> list, SortType sort_type) where T : ISortable
	{
		switch (sort_type)
		{
			case SortType.DisplayName:
				list.Sort((a, b) => string.CompareOrdinal(a.DisplayName, b.DisplayName));
				break;
			case SortType.ObjectName:
				list.Sort((a, b) => string.CompareOrdinal(a.ObjectName, b.ObjectName));
				break;
			case SortType.Weight:
				list.Sort((a, b) => a.SortWeight.CompareTo(b.SortWeight));
				break;
		}
	}
}
