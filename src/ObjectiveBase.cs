/*
 * Root of all objectives. It holds the type, generator ID and base skip cost, persists them under
 * keys built from a caller's save key, and defines skipping. The save-key constructor calls the
 * virtual load, so subclass overrides run before any subclass constructor body. Changes are
 * reported through a static progress event shared by every objective.
 */
using UnityEngine;
using System;

[System.Serializable]
public abstract class ObjectiveBase
{
	#region Variables
	public bool IsSkipping { get; private set; }
	public ObjectiveType ObjectiveType { get; private set; }
	public PlayerResourceChangeData SkipCost
	{
		// The cost shrinks with progress and rounds up: base 100 at Progress 0.25 costs 75, base 7
		// at 0.5 costs 4, and a finished objective costs 0.
		get { return new PlayerResourceChangeData(m_base_skip_cost.ResourceType, Mathf.CeilToInt(m_base_skip_cost.ChangeAmount * (1f - Progress))); }
	}
	public string UniqueObjectiveGeneratorID { get; protected set; }
	#endregion

	#region Member Variables
	private PlayerResourceChangeData m_base_skip_cost;
	#endregion

	#region Progress
	public abstract float Progress { get; }

	protected virtual void on_skip()
	{
		IsSkipping = true;
	}

	public void skip(bool force_skip = false)
	{
		// force_skip bypasses both the completion check and payment. Otherwise a finished
		// objective is not skipped and remove_amount is not called, and the skip goes ahead only
		// when remove_amount returns true.
		if (force_skip || (Progress != 1f && MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(SkipCost, PlayerResourceSource.MissionSkip)))
		{
			on_skip();

			if (on_objective_progress_change_event != null)
				on_objective_progress_change_event(this);
		}
	}
	#endregion

	#region Conditional
	public bool is_conflicting(Type type)
	{
		// This is an exact type match, so a subclass of the given type does not conflict.
		return GetType() == type;
	}
	#endregion

	#region Events
	/// <summary>
	/// The event is static and shared by all objectives, so handlers receive the objective that
	/// changed as the argument.
	/// </summary>
	public static Action<ObjectiveBase> on_objective_progress_change_event;
	public event Action<bool> on_objective_completed_event;
	#endregion

	#region Constructor/Deconstructor
	public ObjectiveBase(string save_key)
	{
		load(save_key);
	}

	public ObjectiveBase(ObjectiveType objective_type, string objective_generator_id, PlayerResourceChangeData base_skip_cost)
	{
		ObjectiveType = objective_type;
		UniqueObjectiveGeneratorID = objective_generator_id;
		m_base_skip_cost = base_skip_cost;
	}
	#endregion

	#region Save/Load
	private static string get_base_skip_cost_amount_save_key(string save_key)
	{
		return save_key + "ObjectiveBaseSkipCostAmount";
	}

	private static string get_base_skip_cost_type_save_key(string save_key)
	{
		return save_key + "ObjectiveBaseSkipCostType";
	}

	private static string get_objective_id_save_key(string save_key)
	{
		return save_key + "ObjectiveID";
	}
	
	public static string get_objective_type_save_key(string save_key)
	{
		return save_key + "ObjectiveType";
	}

	protected virtual void load(string save_key)
	{
		UniqueObjectiveGeneratorID = SaveSystem.get_string(get_objective_id_save_key(save_key), string.Empty);
		ObjectiveType = SaveSystem.get_enum<ObjectiveType>(get_objective_type_save_key(save_key), ObjectiveType.Loot);
		m_base_skip_cost = new PlayerResourceChangeData(SaveSystem.get_enum<PlayerResourceType>(
			get_base_skip_cost_type_save_key(save_key), PlayerResourceType.Invalid), SaveSystem.get_int(get_base_skip_cost_amount_save_key(save_key), 0));
	}

	public virtual void save(string save_key)
	{
		// An empty ID is not written, so on a fresh key load reads it back as string.Empty.
		if (!string.IsNullOrEmpty(UniqueObjectiveGeneratorID))
		{
			SaveSystem.set_string(get_objective_id_save_key(save_key), UniqueObjectiveGeneratorID);
		}

		SaveSystem.set_enum<ObjectiveType>(get_objective_type_save_key(save_key), ObjectiveType);
		SaveSystem.set_enum<PlayerResourceType>(get_base_skip_cost_type_save_key(save_key), m_base_skip_cost.ResourceType);
		SaveSystem.set_int(get_base_skip_cost_amount_save_key(save_key), m_base_skip_cost.ChangeAmount);
	}
	#endregion
}
