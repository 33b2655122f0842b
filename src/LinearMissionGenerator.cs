using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A one-off mission of the linear run: active until its mission has been completed once. Lower
/// priorities come first. Making its mission also runs the MissionGenerationAction children.
/// </summary>
public class LinearMissionGenerator : MissionGenerator
{
	[SerializeField] private int m_priority;

	public int Priority
	{
		get { return m_priority; }
	}

	public override bool IsGeneratorActive
	{
		get { return NumMissionsCompleted == 0; }
	}

	public virtual Mission generate_mission()
	{
		ObjectiveGeneratorBase objective_generator = GameHelper.get_random_entry(ObjectiveGenerators.FindAll(x => x.IsGeneratorActive));
		ObjectiveBase objective = objective_generator == null ? null : objective_generator.generate();
		if (objective == null)
		{
			return null;
		}
		foreach (MissionGenerationActionBase action in GetComponentsInChildren<MissionGenerationActionBase>())
		{
			action.activate();
		}
		return make_mission(objective);
	}
}
