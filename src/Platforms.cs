using System;
using UnityEngine;

/// <summary>
/// The platform the game runs on; an Android build for the Amazon store is told by the app ID
/// table it was built with.
/// </summary>
public static class Platforms
{
	public static Platform platform
	{
		get
		{
			switch (Application.platform)
			{
				case RuntimePlatform.Android: return Platform.Android;
				case RuntimePlatform.IPhonePlayer: return Platform.iPhone;
				default: return Platform.Standalone;
			}
		}
	}

	public static bool IsAmazon
	{
		get
		{
			return platform == Platform.Android && AppIDs.Instance != null
				&& AppIDs.Instance.PlatformName.Equals("Amazon", StringComparison.OrdinalIgnoreCase);
		}
	}
}
