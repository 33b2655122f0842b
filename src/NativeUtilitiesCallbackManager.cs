/*
 * Turns string callbacks from a native version check into C# events. Each handler method takes one
 * string, the shape GameObject.SendMessage delivers. Instance makes sure a persistent GameObject
 * named after the type's full name exists and carries this component, so it can be found by that
 * name. JSON payloads are parsed into a Hashtable and the wanted keys are picked out; plain string
 * payloads are passed on unchanged. The static events keep their handlers in instance delegate
 * fields, so subscribing or unsubscribing first creates the object if it is missing.
 */
using UnityEngine;
using System;
using System.Collections;

public class NativeUtilitiesCallbackManager : MonoBehaviour
{
    /// <summary>
    /// Each handler method invokes one of these delegates only when it is non-null, so a callback
    /// that arrives with no subscribers is simply dropped.
    /// </summary>
    private Action<bool> on_version_check_did_show_native_dialog;
    private Action<string> on_version_check_failed;
    private Action<VersionDetails> on_version_check_new_version_available;
    private Action on_version_check_no_new_version;
    private Action<string> on_version_check_user_attempted_download;
    private Action<string> on_version_check_user_ignored_update;
    private Action<string> on_version_check_user_requested_reminder;

    /// <summary>
    /// Both accessors go through Instance, so even removing a handler creates the GameObject when
    /// none exists yet.
    /// </summary>
    public static event Action<bool> OnVersionCheckDidShowNativeDialog
    {
        add { Instance.on_version_check_did_show_native_dialog += value; }
        remove { Instance.on_version_check_did_show_native_dialog -= value; }
    }
    public static event Action<string> OnVersionCheckFailed
    {
        add { Instance.on_version_check_failed += value; }
        remove { Instance.on_version_check_failed -= value; }
    }
    public static event Action<VersionDetails> OnVersionCheckNewVersionAvailable
    {
        add { Instance.on_version_check_new_version_available += value; }
        remove { Instance.on_version_check_new_version_available -= value; }
    }
    public static event Action OnVersionCheckNoNewVersion
    {
        add { Instance.on_version_check_no_new_version += value; }
        remove { Instance.on_version_check_no_new_version -= value; }
    }
    public static event Action<string> OnVersionCheckUserAttemptedDownload
    {
        add { Instance.on_version_check_user_attempted_download += value; }
        remove { Instance.on_version_check_user_attempted_download -= value; }
    }
    public static event Action<string> OnVersionCheckUserIgnoredUpdate
    {
        add { Instance.on_version_check_user_ignored_update += value; }
        remove { Instance.on_version_check_user_ignored_update -= value; }
    }
    public static event Action<string> OnVersionCheckUserRequestedReminder
    {
        add { Instance.on_version_check_user_requested_reminder += value; }
        remove { Instance.on_version_check_user_requested_reminder -= value; }
    }
    
    private void versionCheckDidShowNativeDialog(string json)
    {
        // A null parse result, a missing DidShow key or a non-bool value raises nothing; the loop
        // stops at the first DidShow entry whatever its value is.
        var parsed_json = json.hash_table_from_json();
        if (parsed_json != null)
        {
            foreach (DictionaryEntry entry in parsed_json)
            {
                var hash_key = entry.Key as string;
                if (hash_key == "DidShow")
                {
                    if (entry.Value is bool)
                    {
                        if (on_version_check_did_show_native_dialog != null)
                        {
                            on_version_check_did_show_native_dialog((bool)entry.Value);
                        }
                    }
                    break;
                }
            }
        }
    }
    
    private void versionCheckFailed(string error)
    {
        if (on_version_check_failed != null)
        {
            on_version_check_failed(error);
        }
    }
    
    private void versionCheckNewVersionAvailable(string json)
    {
        var parsed_json = json.hash_table_from_json();
        if (parsed_json != null)
        {
            // Fields whose keys are absent keep their defaults, a non-string value becomes null
            // through the as cast, and other keys are ignored; for example a payload with only
            // Version "2.1" yields Version "2.1" and ReleaseNotes left at its default.
            VersionDetails version_details = new VersionDetails();
            foreach (DictionaryEntry entry in parsed_json)
            {
                var hash_key = entry.Key as string;
                if (hash_key != null)
                {
                    switch (hash_key)
                    {
                        case "Version":
                            version_details.Version = entry.Value as string;
                            break;
                        case "ReleaseNotes":
                            version_details.ReleaseNotes = entry.Value as string;
                            break;
                        default:
                            break;
                    }
                }
            }
            if (on_version_check_new_version_available != null)
            {
                on_version_check_new_version_available(version_details);
            }
        }
        else
        {
            // An unparsable payload goes to failure subscribers with this message instead of
            // raising the new-version event.
            versionCheckFailed("Failed to parse JSON for version details!");
        }
    }
    
    /// <summary>
    /// The argument is ignored; the event carries no data.
    /// </summary>
    private void versionCheckNoNewVersion(string unused)
    {
        if (on_version_check_no_new_version != null)
        {
            on_version_check_no_new_version();
        }
    }
    
    private void versionCheckUserAttemptedDownload(string version)
    {
        if (on_version_check_user_attempted_download != null)
        {
            on_version_check_user_attempted_download(version);
        }
    }
    
    private void versionCheckUserIgnoredUpdate(string version)
    {
        if (on_version_check_user_ignored_update != null)
        {
            on_version_check_user_ignored_update(version);
        }
    }
    
    private void versionCheckUserRequestedReminder(string version)
    {
        if (on_version_check_user_requested_reminder != null)
        {
            on_version_check_user_requested_reminder(version);
        }
    }
    
    public static NativeUtilitiesCallbackManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                // The type's full name is both the lookup key and the name of a newly created
                // object, so a scene object that already has this name is reused.
                string object_name = typeof(NativeUtilitiesCallbackManager).ToString();
                GameObject go = GameObject.Find(object_name);
                if (go == null)
                {
                    go = new GameObject(object_name);
                }
                
                // A component already on the found object is reused before a new one is added, so
                // the object carries at most one from this path.
                s_instance = go.GetComponent<NativeUtilitiesCallbackManager>();
                if (s_instance == null)
                {
                    s_instance = go.AddComponent<NativeUtilitiesCallbackManager>();
                }
                // Keeps the object, and with it every subscribed handler, alive across scene
                // loads.
                DontDestroyOnLoad(go);
            }
           
            return s_instance;
        }
    }
    
    static NativeUtilitiesCallbackManager s_instance = null;
}
