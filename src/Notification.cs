using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A local notification the device can schedule: its texts, fire time and what to do when the
/// player opens it.
/// </summary>
public abstract class Notification : MonoBehaviour
{
	public abstract void process_notification(Hashtable custom_data);

	public abstract string AlertActionText { get; }
	public abstract string AlertBodyText { get; }
	public abstract string AlertTitleText { get; }
	public abstract Hashtable CustomData { get; }
	public abstract DateTime FireTime { get; }
	public abstract string Name { get; }
	public abstract bool Schedulable { get; }
	public abstract string TickerText { get; }
}
