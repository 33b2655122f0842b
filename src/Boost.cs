/*
 * Keeps a per-type boost timer that counts down each frame, stacks on every activation and
 * announces activation and expiry through static events. BoostManager drives load and save for it.
 */
using System;
using UnityEngine;

/// <summary>
/// A timed boost: each activation adds m_duration seconds; it ends when its time runs out.
/// </summary>
public class Boost : MonoBehaviour
{
	[SerializeField] private BoostType m_boost_type;
	[SerializeField] private float m_duration;

	public static event Action<Boost, BoostActivationType, float> on_boost_activated_event;
	public static event Action<Boost> on_boost_deactivated_event;

	public BoostType BoostType
	{
		get { return m_boost_type; }
	}

	public float TimeRemaining { get; private set; }

	public bool IsActive
	{
		get { return TimeRemaining > 0f; }
	}

	private string TimeSaveKey
	{
		// The key uses the enum's numeric value, so a type whose value is 2 saves under
		// "Boost[2]::TimeRemaining".
		get { return "Boost[" + (int)m_boost_type + "]::TimeRemaining"; }
	}

	public void activate(BoostActivationType activation_type)
	{
		// Activations add up: a 30-second boost activated twice holds 60 seconds, but the event
		// reports only the 30 just added.
		TimeRemaining += m_duration;
		if (on_boost_activated_event != null)
		{
			on_boost_activated_event(this, activation_type, m_duration);
		}
	}

	private void Update()
	{
		// Returning early while inactive means the deactivated event fires only on the frame the
		// time reaches zero.
		if (!IsActive)
		{
			return;
		}
		// The clamp stops the time at zero: 0.01 left with a 0.016 frame gives 0.
		TimeRemaining = Mathf.Max(0f, TimeRemaining - Time.deltaTime);
		if (!IsActive && on_boost_deactivated_event != null)
		{
			on_boost_deactivated_event(this);
		}
	}

	public void load()
	{
		TimeRemaining = SaveSystem.get_float(TimeSaveKey, 0f);
	}

	public void save()
	{
		SaveSystem.set_float(TimeSaveKey, TimeRemaining);
	}
}
