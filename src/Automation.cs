using System.Collections.Generic;
using System.IO;

using UnityEngine;

public class Automation : Singleton<Automation>
{
    private const string AUTOMATION_FILENAME = "GCAutomation";

    public string AutomationFilePath
    {
        get
        {
            string path = string.Empty;

#if UNITY_EDITOR_OSX
            path = IMAutomationSettings.IMDeviceTestFilePath;
#elif UNITY_EDITOR || UNITY_ANDROID
            path = "/sdcard";
#elif UNITY_IOS
            path = BridgingInterface.getDocumentsPath();
#endif
            return path + '/' + AUTOMATION_FILENAME;
        }
    }
    
    public bool IsEnabled { get; private set; }

    private const string LOG_SEPARATOR = "=";
    
    public Automation()
    {
        if (File.Exists(AutomationFilePath))
        {
            IsEnabled = true;
        }
    }
    
    public static void log(string message, Dictionary<string, object> dict)
    {
        instantiate();
        if (Instance.IsEnabled)
        {
            if (dict != null)
            {
                message += LOG_SEPARATOR + dict.to_json();
            }
            LoggerUtilities.log_raw(message, AUTOMATION_FILENAME);
        }
    }
}
