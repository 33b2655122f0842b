/*
 * Picks objective generators to make new missions, and records the completion date on the
 * generator whose mission completes. generate_mission chooses at random among the eligible
 * generators. It returns null when no generator is eligible or the chosen one yields no objective.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes missions from any of its objective generators that is active, off cooldown and of an
/// objective type that no mission in a slot has.
/// </summary>
public class RepeatableMissionGenerator : MissionGenerator
{

	public override bool IsGeneratorActive
	{
		get { return ObjectiveGenerators.Exists(x => x.IsGeneratorActive && x.IsOffCooldown); }
	}

	public override void on_setup()
	{
		base.on_setup();
		Mission.on_mission_complete_event += on_mission_complete_listener;
	}

	private void OnDestroy()
	{
		Mission.on_mission_complete_event -= on_mission_complete_listener;
	}

	private void on_mission_complete_listener(Mission mission, bool force_skipped)
	{
		// Missions from other generators are ignored. The date goes to the objective generator
		// whose ID the mission's objective carries.
		if (mission.UniqueGeneratorID != UniqueGeneratorID)
		{
			return;
		}
		foreach (ObjectiveGeneratorBase generator in ObjectiveGenerators)
		{
			if (generator.UniqueID == mission.Objective.UniqueObjectiveGeneratorID)
			{
				generator.LastCompleteDate = NetworkTime.ProjectedDate;
			}
		}
	}

	public Mission generate_mission(List<Mission> current_missions)
	{
		// A generator is skipped when any current mission's objective conflicts with its objective
		// type.
		List<ObjectiveGeneratorBase> candidates = ObjectiveGenerators.FindAll(x => x.IsGeneratorActive && x.IsOffCooldown &&
			!current_missions.Exists(m => m.Objective.is_conflicting(x.ObjectiveType)));
		ObjectiveGeneratorBase objective_generator = GameHelper.get_random_entry(candidates);
		// A null pick and a null objective both end with no mission.
		ObjectiveBase objective = objective_generator == null ? null : objective_generator.generate();
		if (objective == null)
		{
			return null;
		}
		return make_mission(objective);
	}
}
