using UnityEngine;
using System;

/// <summary>
/// Singleton that re-broadcasts Unity's per-frame, pause and quit callbacks to plain C#
/// subscribers.
/// </summary>
public class UnityEventManager : MonoBehaviour
{
    //private constants
    private const string EVENT_OBJECT_NAME = "UnityEventManager";

    //private members
    private static UnityEventManager s_instance;

    /// signature: void(float delta_sec)
    public event Action<float> on_unity_fixed_update_event = delegate { };
    /// <summary>
    /// Every event starts with an empty delegate, so raising it with no subscribers never throws.
    /// </summary>
    public event Action<float> on_unity_late_update_event = delegate { };
    public event Action<bool> on_unity_pause_event = delegate {};
    public event Action on_unity_quit_event = delegate { };
    public event Action<float> on_unity_update_event = delegate { };

    // Accessor to singleton instance member.
    public static UnityEventManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                // Reuses an object already in the scene with this name before creating one, so
                // only one manager object exists.
                GameObject event_object = GameObject.Find(EVENT_OBJECT_NAME);

                //  object not created ever created, so create it.
                if (event_object == null)
                {
                    event_object = new GameObject(EVENT_OBJECT_NAME);
                }

                // assign object to instance pointer.

                s_instance = event_object.GetComponent<UnityEventManager>();
                if (s_instance == null)
                {
                    s_instance = event_object.AddComponent<UnityEventManager>();
                }
                
                // don't kill the UnityEventManager on level reload!
                DontDestroyOnLoad(event_object);
            }

            return s_instance;
        }
    }

    private void FixedUpdate()
    {
        // Fixed-step handlers get Time.fixedDeltaTime, not the frame delta.
        on_unity_fixed_update_event(Time.fixedDeltaTime);
    }

    private void LateUpdate()
    {
        on_unity_late_update_event(Time.deltaTime);
    }

    private void OnApplicationPause(Boolean paused)
    {
        on_unity_pause_event(paused);
    }

    private void OnApplicationQuit()
    {
        on_unity_quit_event();
    }

    // Update is called once per frame
    private void Update()
    {
        on_unity_update_event(Time.deltaTime);
    }
}
