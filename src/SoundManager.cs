using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds. With no audio device behind the engine stand-in, a played sound is
/// logged and kept in PlayedSounds.
/// </summary>
public class SoundManager : MonoBehaviourSingleton<SoundManager>
{
	public List<SoundType> PlayedSounds { get; private set; }

	private void Awake()
	{
		MonoBehaviourSingleton<SoundManager>.Instance = this;
		PlayedSounds = new List<SoundType>();
	}

	public void play_sound(SoundType sound_type)
	{
		PlayedSounds.Add(sound_type);
		Debug.Log("Sound: " + sound_type);
	}

	/// <summary>
	/// The landing sound of the loot's flyoff, after delay seconds: a claw's own sound for claw
	/// capsules, the prize sound for the rest.
	/// </summary>
	public void play_loot_sound(LootBase loot, AcquisitionType acquisition_type, float delay)
	{
		SoundType sound_type = loot is LootCapsuleClaw ? SoundType.FlyoffClawLanding : SoundType.FlyoffPrizeLanding;
		GameHelper.wait_to_call(this, () => play_sound(sound_type), delay);
	}
}
