using UnityEngine;

/// <summary>
/// Plays the game's sounds. With no audio device behind the engine stand-in, a played sound is
/// logged.
/// </summary>
public class SoundManager : MonoBehaviourSingleton<SoundManager>
{
	private void Awake()
	{
		MonoBehaviourSingleton<SoundManager>.Instance = this;
	}

	public void play_sound(SoundType sound_type)
	{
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
