using System;
using UnityEngine;

/// <summary>
/// Device facts: an id for this install, and the fatal assertion that stops the game.
/// </summary>
public static class DeviceUtilities
{
	private const string VENDOR_ID_KEY = "DeviceUtilities.VendorID";

	/// <summary>
	/// Made once per install and kept in PlayerPrefs, so it stays the same across sessions.
	/// </summary>
	public static string get_vendor_id()
	{
		if (!PlayerPrefs.HasKey(VENDOR_ID_KEY))
		{
			PlayerPrefs.SetString(VENDOR_ID_KEY, Guid.NewGuid().ToString("N"));
			PlayerPrefs.Save();
		}
		return PlayerPrefs.GetString(VENDOR_ID_KEY);
	}

	/// <summary>
	/// Logs the message as an error and stops the running code with an exception carrying it.
	/// </summary>
	public static void fatal_assert(string message)
	{
		Debug.LogError("Fatal assert: " + message);
		throw new InvalidOperationException(message);
	}
}
