using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the scene's notifications by NotificationType; an opened notification is tracked as a
/// metric event.
/// </summary>
public class GameNotificationManager : MonoBehaviourSingleton<GameNotificationManager>
{
	[SerializeField] private GameNotificationBase[] m_notifications = new GameNotificationBase[0];

	private void Awake()
	{
		MonoBehaviourSingleton<GameNotificationManager>.Instance = this;
	}

	/// <summary>
	/// Null when the scene has no notification of this type; with assert_if_missing that is a
	/// failed assertion.
	/// </summary>
	public GameNotificationBase get_notification(NotificationType type, bool assert_if_missing)
	{
		GameNotificationBase notification = System.Array.Find(m_notifications, x => x != null && x.Type == type);
		if (assert_if_missing)
		{
			DebugManager.assert(notification != null, "No notification of type " + type, this);
		}
		return notification;
	}

	public void process_notification(NotificationType type, Hashtable custom_data)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		if (custom_data != null)
		{
			foreach (DictionaryEntry entry in custom_data)
			{
				values[entry.Key.ToString()] = entry.Value == null ? string.Empty : entry.Value.ToString();
			}
		}
		Metrics.track_event(new MetricEventData(type.ToString(), "Notifications", "Opened", values));
	}
}
