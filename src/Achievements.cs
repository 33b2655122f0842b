using UnityEngine;

/// <summary>
/// The game's achievements on the sign-in service; set up after each sign-in. The game defines no
/// achievement yet, so setting up only records that the signed-in player's achievements are ready.
/// </summary>
public static class Achievements
{
	public static void on_setup()
	{
		Debug.Log("Achievements::on_setup");
	}
}
