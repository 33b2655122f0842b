/*
 * Blocks utility until LinearMissionGeneratorArcadeMonkey03 reports that it has spawned.
 */
using UnityEngine;

public class LootUtilityBlockerArcadeMonkey03 : LootUtilityBlocker
{
	public override bool IsActive
	{
		get
		{
			return !LinearMissionGeneratorArcadeMonkey03.Spawned;
		}
	}
}
