/*
 * Opens an app's store page on Android through a Java plugin object that the static constructor
 * fetches once.
 */
using UnityEngine;

public class UtilityToolsAndroid
{
    //---------------------------------------------------------------------
    //  Data
    //---------------------------------------------------------------------
    private static AndroidJavaObject _plugin;
    
    //---------------------------------------------------------------------
    //  Methods
    //---------------------------------------------------------------------
    static UtilityToolsAndroid()
	{
		if (UnityEngine.Application.platform == RuntimePlatform.Android)
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.dalratec.UtilityToolsPlugin"))
			{
				// On other platforms _plugin stays null. openMarket repeats the platform check, so
				// it does not touch the field there.
				_plugin = jc.CallStatic<AndroidJavaObject>("instance");
			}
		}
	}
    
    public static void openMarket(string packageName, bool isAmazon)
	{
		if (UnityEngine.Application.platform == RuntimePlatform.Android)
		{
			// isAmazon is sent as the int 1 or 0, not as a bool.
			object[] args = new object[2] {packageName, isAmazon ? 1 : 0};
			_plugin.Call("OpenMarket", args);
		}
	}
}
