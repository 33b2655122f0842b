using UnityEngine;

public static class UIHelper
{
	public static void play_tweens(UITweener[] tweens, bool forward, bool reset_to_beginning)
	{
		// Direction first, so the beginning it resets to is that of the new direction.
		foreach(UITweener tween in tweens)
		{
			if(forward)
				tween.PlayForward();
			else
				tween.PlayReverse();

			if(reset_to_beginning)
				tween.ResetToBeginning();
		}
	}

	/// <summary>
	/// Puts each tween back at its beginning and stops it.
	/// </summary>
	public static void reset_tweens(UITweener[] tweens)
	{
		foreach(UITweener tween in tweens)
		{
			tween.ResetToBeginning();
			tween.enabled = false;
		}
	}
}
