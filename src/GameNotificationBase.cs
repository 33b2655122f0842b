/*
 * Holds one notification type's texts and timing as scene-set fields, read through properties;
 * FireTime is recomputed on each read from the local clock, and subclasses may override it and
 * Schedulable.
 */
using System;
using UnityEngine;

/// <summary>
/// A scene notification of one NotificationType: its texts, and a fire time m_fire_delay_hours
/// from the moment it is read.
/// </summary>
public class GameNotificationBase : MonoBehaviour
{
	[SerializeField] private NotificationType m_notification_type;
	[SerializeField] private string m_alert_action_text = string.Empty;
	[SerializeField] private string m_alert_body_text = string.Empty;
	[SerializeField] private string m_alert_title_text = string.Empty;
	[SerializeField] private string m_ticker_text = string.Empty;
	/// <summary>
	/// Hours may be fractional: 1.5 read at 09:00 gives 10:30.
	/// </summary>
	[SerializeField] private float m_fire_delay_hours = 24f;
	[SerializeField] private bool m_schedulable = true;

	public NotificationType Type { get { return m_notification_type; } }
	public string AlertActionText { get { return m_alert_action_text; } }
	public string AlertBodyText { get { return m_alert_body_text; } }
	public string AlertTitleText { get { return m_alert_title_text; } }
	public string TickerText { get { return m_ticker_text; } }
	/// <summary>
	/// Uses local time, not UTC, so two reads give different times.
	/// </summary>
	public virtual DateTime FireTime { get { return DateTime.Now.AddHours(m_fire_delay_hours); } }
	public virtual bool Schedulable { get { return m_schedulable; } }
}
