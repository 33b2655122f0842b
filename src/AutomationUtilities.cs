/*
 * Holds one lazily created Java object and uses it to call a static Java method with a boolean
 * argument.
 */
using UnityEngine;

public class AutomationUtilities
{
    private static AndroidJavaObject s_plugin;
    private static AndroidJavaObject Instance
    {
        get
        {
            if (s_plugin == null)
            {
                s_plugin = new AndroidJavaObject("com.dalratec.AutomationUtilities");
            }
            return s_plugin;
        }
    }

    public static void set_automation_interstitial_dismissal(bool auto_dismiss)
    {
        object[] args = { auto_dismiss };
        // Passes auto_dismiss, boxed, as the only argument to the Java method named here.
        Instance.CallStatic("simulate_back_button", args);
    }
}
