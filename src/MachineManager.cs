using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The machines under this object, sorted by unlock level, and the one being played.
/// </summary>
public class MachineManager : MonoBehaviourSingleton<MachineManager>
{
	private const string CURRENT_MACHINE_SAVE_KEY = "MachineManager::CurrentMachine";

	public static Machine CurrentMachine { get; set; }

	public List<Machine> Machines { get; private set; }

	private void Awake()
	{
		MonoBehaviourSingleton<MachineManager>.Instance = this;
		Machines = new List<Machine>(GetComponentsInChildren<Machine>(true));
		Machines.Sort((a, b) => a.UnlockLevel.CompareTo(b.UnlockLevel));
	}

	/// <summary>
	/// The saved machine becomes current if it is still unlocked; otherwise the first machine.
	/// </summary>
	public void load()
	{
		MachineType saved_type = SaveSystem.get_enum<MachineType>(CURRENT_MACHINE_SAVE_KEY, MachineType.Invalid);
		Machine saved = get_machine(saved_type);
		CurrentMachine = saved != null && saved.Unlocked ? saved : (Machines.Count > 0 ? Machines[0] : null);
	}

	public void save()
	{
		if (CurrentMachine != null)
		{
			SaveSystem.set_enum<MachineType>(CURRENT_MACHINE_SAVE_KEY, CurrentMachine.MachineType);
		}
	}

	public Machine get_machine(MachineType machine_type)
	{
		return Machines.Find(x => x.MachineType == machine_type);
	}

	/// <summary>
	/// True when the player's next level unlocks a machine that is still locked.
	/// </summary>
	public bool is_machine_unlock_imminent()
	{
		int next_level = MonoBehaviourSingleton<Player>.Instance.Level + 1;
		return Machines.Exists(x => !x.Unlocked && x.UnlockLevel == next_level);
	}
}
