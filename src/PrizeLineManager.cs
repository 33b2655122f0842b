/*
 * Holds the scene's prize lines, loads and saves each one, and finds them by machine and line
 * type. After on_setup it listens for acquired prizes and has that prize's line check whether it
 * is complete; OnDestroy removes the listener.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrizeLineManager : MonoBehaviourSingleton<PrizeLineManager>
{
	[SerializeField] private List<PrizeLine> m_prize_lines = new List<PrizeLine>();

	private void Awake()
	{
		MonoBehaviourSingleton<PrizeLineManager>.Instance = this;
	}

	public void on_setup()
	{
		LootPrize.on_prize_acquired_event += on_prize_acquired_listener;
	}

	private void OnDestroy()
	{
		LootPrize.on_prize_acquired_event -= on_prize_acquired_listener;
	}

	public void load()
	{
		m_prize_lines.ForEach(x => x.load());
	}

	public void save()
	{
		m_prize_lines.ForEach(x => x.save());
	}

	public PrizeLine get_prize_line(MachineType machine_type, PrizeLineType prize_line_type)
	{
		// Find returns the first match, or null when there is none. With duplicate entries, only
		// the first one is ever checked.
		return m_prize_lines.Find(x => x.MachineType == machine_type && x.PrizeLineType == prize_line_type);
	}

	public List<PrizeLine> get_prize_lines(MachineType machine_type)
	{
		return m_prize_lines.FindAll(x => x.MachineType == machine_type);
	}

	private void on_prize_acquired_listener(LootPrize prize, AcquisitionType acquisition_type)
	{
		PrizeLine prize_line = get_prize_line(prize.MachineType, prize.PrizeLineType);
		if (prize_line != null)
		{
			// Passes the acquisition type along so the completion event reports how the last prize
			// was won.
			prize_line.check_complete(acquisition_type);
		}
	}
}
