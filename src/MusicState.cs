/// <summary>
/// Playback states, including the fade and ducking transitions. Stopped is the zero default.
/// </summary>
public enum MusicState
{
	Stopped,	
	Playing,
	Paused,
	FadingIn,
	FadingOut,
	Ducking,
	Ducked,
	Lifting,
}
