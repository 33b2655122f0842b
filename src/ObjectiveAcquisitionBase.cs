/*
 * Base for objectives that count up toward a required amount. The save-key constructor gets both
 * counts through load, and the creation constructor sets only the target. Subclasses raise
 * CurrentAcquisition from their own event listeners.
 */
using UnityEngine; 
using System; 

[System.Serializable]
public abstract class ObjectiveAcquisitionBase : ObjectiveBase
{
	#region Variables
	public int CurrentAcquisition { get; protected set; }
	public int RequiredAcquisition { get; protected set; }
	#endregion
	
	#region Constructor/Deconstructor
	public ObjectiveAcquisitionBase(string save_key) : base(save_key) { }
	public ObjectiveAcquisitionBase(ObjectiveType objective_type, string objective_generator_id, PlayerResourceChangeData base_skip_cost, int required_acquisition) 
		: base(objective_type, objective_generator_id, base_skip_cost)
	{
		RequiredAcquisition = required_acquisition;
	}
	#endregion
	
	#region Save/Load
	private string get_current_acquisition_save_key(string save_key)
	{
		return save_key + "CurrentAcquisition";
	}

	private string get_required_acquisition_save_key(string save_key)
	{
		return save_key + "RequiredAcquisition";
	}

	protected override void load(string save_key)
	{
		base.load(save_key);
		RequiredAcquisition = SaveSystem.get_int(get_required_acquisition_save_key(save_key), 0);
		CurrentAcquisition = SaveSystem.get_int(get_current_acquisition_save_key(save_key), 0);
	}

	public override void save(string save_key)
	{
		base.save(save_key);
		SaveSystem.set_int(get_required_acquisition_save_key(save_key), RequiredAcquisition);
		SaveSystem.set_int(get_current_acquisition_save_key(save_key), CurrentAcquisition);
	}
	#endregion

	#region Progress
	protected override void on_skip()
	{
		base.on_skip();
		// Filling the count makes Progress exactly 1, which is the value the subclass listeners
		// test before they unsubscribe.
		CurrentAcquisition = RequiredAcquisition;
	}

	public override float Progress
	{
		get
		{
			// Reading Progress clamps the stored count as a side effect, so any overshoot is lost:
			// required 5 with current 7 stores 5 and returns 1. A target of 0 or less counts as
			// complete, and current 1 of 4 gives 0.25.
			CurrentAcquisition = Mathf.Min(CurrentAcquisition, RequiredAcquisition);
			return Mathf.Min(RequiredAcquisition > 0 ? CurrentAcquisition / (float)RequiredAcquisition : 1, 1);
		}
	}

	#endregion
}
