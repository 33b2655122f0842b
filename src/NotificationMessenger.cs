/*
 * Adapts one notification type to the Notification interface. process_notification is forwarded to
 * the GameNotificationManager singleton, and the alert, ticker, fire time and schedulable values
 * come from the notification that manager returns for m_notification_type. Each of those
 * properties asks the manager again on every read. CustomData is always null, and Name is built
 * from the enum value alone.
 */
using UnityEngine;
using System.Collections;

public class NotificationMessenger : Notification
{
	#region Inspector Variables

	[SerializeField] private NotificationType m_notification_type;

	#endregion
	
	#region Public Methods

	public override void process_notification(Hashtable custom_data)
	{
		// Forward the call to the GameNotificationManager so it can process it.
		MonoBehaviourSingleton<GameNotificationManager>.Instance.process_notification(m_notification_type, custom_data);
	}
	
	#endregion
	
	#region Properties

	public override string AlertActionText
	{
		get { return GameNotification.AlertActionText; }
	}

	public override string AlertBodyText
	{
		get { return GameNotification.AlertBodyText; }
	}

	public override string AlertTitleText
	{
		get { return GameNotification.AlertTitleText; }
	}

	public override Hashtable CustomData
	{
		get { return null; }
	}

	public override System.DateTime FireTime
	{
		get { return GameNotification.FireTime; }
	}

	private GameNotificationBase GameNotification
	{
		get { return MonoBehaviourSingleton<GameNotificationManager>.Instance.get_notification(m_notification_type, true); }
	}

	public override string Name
	{
		// Pads the enum's integer value to two digits, so value 3 gives Notification03 and value
		// 12 gives Notification12.
		get { return "Notification" + ((int)m_notification_type).ToString("00"); }
	}

	public override System.Boolean Schedulable
	{
		get { return GameNotification.Schedulable;}
	}
	
	public override string TickerText
	{
		get { return GameNotification.TickerText; }
	}

	#endregion
}
