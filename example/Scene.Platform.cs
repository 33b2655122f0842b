// The platform's part of the host: the cameras the input raycasts through (the machine's and the
// HUD's), the input manager, the local notifications the device schedules, and what a touch hit.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Objects on this layer are seen only by UICamera, and all other layers only by WorldCamera,
	/// through the two culling masks below.
	/// </summary>
	public const int UI_LAYER = 5;

	public static Camera WorldCamera;
	public static Camera UICamera;
	public static Collider MenuButton;
	public static NotificationMessenger[] Notifications;

	static Collider box(string name, int layer, Vector3 position, Vector3 size)
	{
		// The box's layer decides which camera can hit it: the back wall uses layer 0 and the menu
		// button uses UI_LAYER.
		Collider collider = new GameObject(name).AddComponent<Collider>();
		collider.gameObject.layer = layer;
		collider.transform.position = position;
		collider.size = size;
		return collider;
	}

	static partial void build_platform()
	{
		// Screen pixels are world units from each camera's corner: both look along +z from (0, 0).
		WorldCamera = new GameObject("WorldCamera").AddComponent<Camera>();
		WorldCamera.transform.position = new Vector3(0f, 0f, -10f);
		// 1 << 5 is 32, so inverting it sets every layer bit except the UI layer's, keeping UI
		// objects out of the world camera.
		WorldCamera.cullingMask = ~(1 << UI_LAYER);
		UICamera = new GameObject("UICamera").AddComponent<Camera>();
		UICamera.transform.position = new Vector3(0f, 0f, -100f);
		// A depth of 1 against the world camera's default places the HUD camera after it in camera
		// order.
		UICamera.depth = 1f;
		UICamera.cullingMask = 1 << UI_LAYER;
		// The wall stands at z 6, 16 units in front of the world camera at z -10.
		box("MachineBackWall", 0, new Vector3(0f, 2.5f, 6f), new Vector3(12f, 7f, 0.5f));
		// The button is at z -90, 10 units in front of the UI camera at -100, on the layer only
		// that camera keeps.
		MenuButton = box("MenuButton", UI_LAYER, new Vector3(4f, 4f, -90f), new Vector3(1f, 1f, 0.1f));
		new GameObject("InputManager").AddComponent<InputManager>();
		InputManager.OnTouchResultEvent += touches =>
		{
			foreach (TouchResult touch in touches)
			{
				// Only the Began phase is printed, so a touch that is held or moved over several
				// frames gives one line.
				if (touch.Phase == TouchPhase.Began)
				{
					Console.WriteLine("touch " + touch.ScreenTouchPosition.x + "," + touch.ScreenTouchPosition.y + " hit "
						+ (touch.TouchedObject == null ? "nothing" : touch.TouchedObject.name + " through " + touch.RaycastCamera.name));
				}
			}
		};

		Transform manager = new GameObject("GameNotificationManager").transform;
		// Each entry is a field name followed by its value, set in pairs through Inspector.set;
		// the third entry alone sets m_schedulable to false.
		GameNotificationBase[] notifications =
		{
			make<GameNotificationBase>("CollectLoginReward", manager, "m_notification_type", NotificationType.CollectLoginReward,
				"m_alert_title_text", "Daily reward", "m_alert_body_text", "Your login reward is waiting!", "m_alert_action_text", "Collect",
				"m_ticker_text", "Login reward ready", "m_fire_delay_hours", 24f),
			make<GameNotificationBase>("CollectCurrencyLimited", manager, "m_notification_type", NotificationType.CollectCurrencyLimited,
				"m_alert_title_text", "Coins refilled", "m_alert_body_text", "Your grab coins are full again.", "m_alert_action_text", "Play",
				"m_ticker_text", "Coins refilled", "m_fire_delay_hours", 2f),
			make<GameNotificationBase>("PlayerLapsingPrimary", manager, "m_notification_type", NotificationType.PlayerLapsingPrimary,
				"m_alert_title_text", "We miss you", "m_alert_body_text", "New prizes are in the machines.", "m_alert_action_text", "Play",
				"m_ticker_text", "New prizes", "m_fire_delay_hours", 72f, "m_schedulable", false),
		};
		set(manager.gameObject.AddComponent<GameNotificationManager>(), "m_notifications", notifications);
		Transform messengers = new GameObject("Notifications").transform;
		// ConvertAll keeps the order, so each notification gets one messenger with its own type,
		// named for example "NotificationCollectLoginReward".
		Notifications = Array.ConvertAll(notifications, n => make<NotificationMessenger>("Notification" + n.Type, messengers, "m_notification_type", n.Type));
	}

	static partial void print_platform_state(TextWriter w)
	{
		// Notifications is filled only by build_platform, so the scene must be built before state
		// is printed.
		foreach (NotificationMessenger notification in Notifications)
		{
			// Messengers that are not schedulable are left out of the state, so only scheduled
			// ones show with their fire time.
			if (notification.Schedulable)
			{
				w.WriteLine("notification " + notification.Name + " \"" + notification.AlertTitleText + "\" at " + notification.FireTime.ToString("yyyy-MM-dd HH:mm"));
			}
		}
	}
}
