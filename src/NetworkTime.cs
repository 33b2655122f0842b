using UnityEngine;
using System;

/// <summary>
/// Keeps a network-confirmed date and projects it forward with Time.time, for features that must
/// not trust the device clock.
/// </summary>
public class NetworkTime : MonoBehaviour
{
    /// <summary>
    /// The date at which we have most recently confirmed the date
    /// </summary>
    public static DateTime LastConfirmedDate
    {
        get; private set;
    }

    /// <summary>
    /// The confirmed date projected based on how much time has elapsed (measured in seconds) and assumes we haven't suspended
    /// </summary>
    public static DateTime ProjectedDate { get
        {
            if (!IsLoginDateSet)
            {
                return default(DateTime);
            }

            // Whole seconds only; Time.time does not advance during a suspend, so the projection
            // lags real time after one.
            return LastConfirmedDate.Add(new TimeSpan(0, 0, Mathf.FloorToInt(Time.time - TimeOfLastConfirmedDate)));
        }
    }

    /// <summary>
    /// Gets if the last confirmed date is valid and is project-able or not - eg this value is false when we fall back to using local time.
    /// </summary>
    public static bool IsLoginDateSet { get; private set; }

    /// <summary>
    /// Gets the Time.time value at the last confirmed date which when compared to the current Time.time can approximate how much time has past
    /// </summary>
    public static float TimeOfLastConfirmedDate { get; private set; }

    /// <summary>
    /// Seconds of connected, unconfirmed time before the date is queried again.
    /// </summary>
    const float REQUERY_SECONDS = 120; //how often we want to update with the server
    const string LAST_NETWORK_CONNECT_DATE_KEY = "NetworkStateManager::LastNetworkDate";

    static float s_query_heartbeat = 0.0f;
    static bool s_is_initialized = false; //for multiple initialization protection

    public static void initialize()
    {
        if (!s_is_initialized)
        {
            SessionManager.OnApplicationResumeEvent += on_application_resume_listener;
            SessionManager.OnApplicationPauseEvent += on_application_pause_listener;
            SessionManager.OnApplicationQuitEvent += on_application_quit_listener;
            NetworkStateManager.OnConnectedEvent += on_network_connected_listener;
            NetworkStateManager.on_date_set_event += on_date_set_listener;
            UnityEventManager.Instance.on_unity_update_event += on_unity_update_listener;

            long stored_date_binary;
            // A missing key falls back to the default DateTime, so LastConfirmedDate starts at the
            // minimum date.
            string stored_last_confirmed_date = PlayerPrefs.GetString(LAST_NETWORK_CONNECT_DATE_KEY, new DateTime().ToBinary().ToString());
            DateTime new_last_confirmed_date = new DateTime();
            // An unparsable or invalid stored value is ignored and leaves the default date.
            if (long.TryParse(stored_last_confirmed_date, out stored_date_binary))
            {
                try
                {
                    new_last_confirmed_date = DateTime.FromBinary(stored_date_binary);
                }
                catch (Exception)
                {

                }
            }
            
            LastConfirmedDate = new_last_confirmed_date;

            update_network_date();
            s_is_initialized = true;
        }
    }

    /// <summary>
    /// The application was paused, store the last confirmed date
    /// </summary>
    /// <param name="new_session">If set to <c>true</c> new session.</param>
    static void on_application_pause_listener(bool new_session)
    {
        save_last_confirmed_date();
    }

    /// <summary>
    /// Dump the last confirmed date
    /// </summary>
    static void on_application_quit_listener()
    {
        save_last_confirmed_date();
    }

    /// <summary>
    /// The game was either resumed or started from cold for the first time, this date is invalid - query the server for the correct date again
    /// </summary>
    /// <param name="new_session">If set to <c>true</c> new session.</param>
    static void on_application_resume_listener(bool new_session)
    {
        // Time.time is not trusted across a pause, so the projection is invalid until the server
        // answers again.
        IsLoginDateSet = false;
        update_network_date();
    }

    /// <summary>
    /// The network just set the date, reset the query heartbeat
    /// </summary>
    /// <param name="date">Date.</param>
    static void on_date_set_listener(DateTime date)
    {
        s_query_heartbeat = 0;        
        // A server date not later than the last confirmed one counts as a failure; it is still
        // stored but not saved or projected.
        if (LastConfirmedDate >= date)
        {
            IsLoginDateSet = false;
            LastConfirmedDate = date;
            //we've somehow went back in time?
            if (on_date_query_fail_event != null)
            {
                on_date_query_fail_event();
            }
        }
        else
        {
            LastConfirmedDate = date;
            TimeOfLastConfirmedDate = Time.time;
            IsLoginDateSet = true;
            save_last_confirmed_date();
            if (on_date_query_success_event != null)
            {
                on_date_query_success_event(LastConfirmedDate);
            }
        }
    }

    /// <summary>
    /// Event fired when the network is connected - we can query an accurate date for today
    /// </summary>
    /// <param name="is_connected">If set to <c>true</c> is connected.</param>
    static void on_network_connected_listener(bool is_connected)
    {
        if (is_connected)
        {
            update_network_date();
        }
    }

    /// <summary>
    /// Update our heartbeat so that we can query when we need
    /// </summary>
    /// <param name="delta_time">Delta time.</param>
    static void on_unity_update_listener(float delta_time)
    {
        // The heartbeat only counts while connected and unconfirmed; update_network_date resets it
        // to zero.
        if (NetworkStateManager.isConnected && !IsLoginDateSet)
        {
            if (s_query_heartbeat < REQUERY_SECONDS)
            {
                s_query_heartbeat += delta_time;
            }
            else
            {
                update_network_date();
            }
        }
    }

    /// <summary>
    /// Persist the projected date so it can be restored after a suspend or an app quit
    /// </summary>
    static void save_last_confirmed_date()
    {
        // Nothing is saved until a date is confirmed, so an unconfirmed session never overwrites
        // the stored date.
        if (IsLoginDateSet)
        {
            // Saves the projected date rather than the last confirmed one, so the elapsed time
            // since confirmation is kept.
            PlayerPrefs.SetString(LAST_NETWORK_CONNECT_DATE_KEY, ProjectedDate.ToBinary().ToString());
        }
    }

    public static void update_network_date()
    {
        s_query_heartbeat = 0; //restart heartbeat - this is called by many systems!.
        // Offline calls only reset the heartbeat; the connected listener queries again when the
        // network returns.
        if (NetworkStateManager.isConnected)
        {
            NetworkStateManager.query_network_date();
        }
    }

    public static event System.Action on_date_query_fail_event;
    public static event System.Action<DateTime> on_date_query_success_event;
}
