/// <summary>
/// The linear mission that brings the Arcade's third monkey into play: until its mission has been
/// made, that loot is blocked (LootUtilityBlockerArcadeMonkey03).
/// </summary>
public class LinearMissionGeneratorArcadeMonkey03 : LinearMissionGenerator
{
	private const string SPAWNED_SAVE_KEY = "LinearMissionGeneratorArcadeMonkey03::Spawned";

	public static bool Spawned
	{
		get { return SaveSystem.get_bool(SPAWNED_SAVE_KEY); }
		private set { SaveSystem.set_bool(SPAWNED_SAVE_KEY, value); }
	}

	public override Mission generate_mission()
	{
		Mission mission = base.generate_mission();
		if (mission != null)
		{
			Spawned = true;
		}
		return mission;
	}
}
