using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A one-off mission of the linear run: active until its mission has been completed once. Lower
/// priorities come first. Making its mission also runs the MissionGenerationAction children.
/// </summary>
public class LinearMissionGenerator : MissionGenerator
{
	[SerializeField] private int m_priority;
	[SerializeField] private int m_assistance_grab_threshold;
	[SerializeField] private int m_assistance_spawn_max;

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
		MissionAssistanceData assistance = new MissionAssistanceData();
		assistance.GrabThreshold = m_assistance_grab_threshold;
		assistance.SpawnMax = m_assistance_spawn_max;
		return new Mission(UniqueGeneratorID, objective, RewardGenerators.ConvertAll(x => x.generate()), assistance);
	}
}
