/*
 * Counts down a float number of seconds by each frame's delta from the Unity update event, and
 * stops counting while Paused is set. Each tick raises on_time_updated_event. When the remaining
 * time drops to the alert time, on_timer_alert_reached_event fires once. At zero the timer raises
 * on_timer_finished_event and then either resets if recurring or clamps to 0. State is kept as one
 * JSON string in PlayerPrefs, and only persistent timers write it. load validates that all six
 * keys are present.
 */
using UnityEngine;
using System.Collections;
using System;

namespace CyleBex
{
	/// <summary>
	/// A timer that uses floating point time to track its progress.  This type can
	/// have certain time manipulation techniques applied to it given its nature.
	/// This is usually used by game devs in their game loop to track intervals or
	/// do time manipulation.
	/// </summary>
	public class TimerStopwatch : TimerDuration
	{
		private const	string					TIMER_ALERT_FIRED_KEY		= "AlertFired";
		private const	string					TIMER_ALERT_TIME_KEY		= "AlertTime";

		/// <summary>
		/// This flag stops the alert from firing again until reset clears it.
		/// </summary>
		private			bool					m_alert_has_fired;

		private			float					m_alert_time;

		public static	Action<string, float>	on_time_updated_event;
		public static	Action<string>			on_timer_alert_reached_event;
		public static	Action<string>			on_timer_finished_event;

		private TimerStopwatch( string timer_id )
		{
			TimerID = timer_id;
		}

		/// <summary>
		/// The target is turned into a duration from DateTime.UtcNow. A past target gives a
		/// negative duration, which the update listener never counts down.
		/// </summary>
		public TimerStopwatch( string timer_id, DateTime target, TimeSpan alert_time = new TimeSpan(), bool persists = false, bool pausable = true, bool recurring = false )
			: this( timer_id, (target - DateTime.UtcNow), alert_time, persists, pausable, recurring )
		{
		}

		public TimerStopwatch( string timer_id, TimeSpan duration, TimeSpan alert_time = new TimeSpan(), bool persists = false, bool pausable = true, bool recurring = false )
		{
			TimerID = timer_id;
			TimerType = TimerType.Stopwatch;
			IsPersistent = persists;
			IsPausable = pausable;
			IsRecurring = recurring;

			m_original_duration = ( float )duration.TotalSeconds;
			m_remaining_duration = ( float )duration.TotalSeconds;

			m_alert_time = ( float )alert_time.TotalSeconds;
			// An alert at or beyond the duration is set to 0. For example, duration 10 s with
			// alert 15 s gives alert 0. Remaining time at or below 0 is always taken by the finish
			// branch first, so an alert of 0, including the default, never fires.
			if( m_remaining_duration <= m_alert_time )
			{
				m_alert_time = 0;
			}

			init();
			// save writes only when persists is true.
			save();
		}

		public override void clear()
		{
			// All state lives under this single key, so one delete clears it.
			PlayerPrefs.DeleteKey( build_save_key() );
			UnityEventManager.Instance.on_unity_update_event -= on_unity_update_listener;
		}

		private void init()
		{
			UnityEventManager.Instance.on_unity_update_event += on_unity_update_listener;
		}

		public static TimerStopwatch load( string timer_id )
		{
			TimerStopwatch result = new TimerStopwatch( timer_id );
			if( result.load_timer() == true )
			{
				result.init();
				return result;
			}

			return null;
		}

		private bool load_timer()
		{
			string serialized_data = string.Empty;
			serialized_data = PlayerPrefs.GetString( build_save_key(), string.Empty );
			if( string.IsNullOrEmpty( serialized_data ) == true )
			{
				return false;
			}

			Hashtable table = ( Hashtable )JSONUtility.decode_json( serialized_data );
			if( table == null )
			{
				return false;
			}

			if( validate_data( table ) == false )
			{
				return false;
			}

			// Convert.ToSingle accepts whichever numeric type the JSON decoder produced. The bool
			// casts require stored booleans.
			m_original_duration = Convert.ToSingle( table[ TIMER_ORIGINAL_DURATION_KEY ] );
			m_remaining_duration = Convert.ToSingle( table[ TIMER_REMAINING_DURATION_KEY ] );
			m_alert_time = Convert.ToSingle( table[ TIMER_ALERT_TIME_KEY ] );
			m_alert_has_fired = ( bool )table[ TIMER_ALERT_FIRED_KEY ];

			TimerType = TimerType.Stopwatch;

			IsRecurring = ( bool )table[ TIMER_RECURRING_KEY ];
			IsPausable = ( bool )table[ TIMER_PAUSABLE_KEY ];
			// Only persistent timers are saved, so a loaded timer is persistent by definition.
			IsPersistent = true;

			return true;
		}

		private void on_unity_update_listener( float delta_time )
		{
			if( Paused == false && m_remaining_duration > 0 )
			{
				// For example, with 0.05 s left and a delta of 0.1 s, remaining becomes -0.05, the
				// finish event fires, and a non-recurring timer is clamped to 0, so the check
				// above skips it from then on.
				m_remaining_duration -= delta_time;

				if( on_time_updated_event != null )
				{
					on_time_updated_event( TimerID, m_remaining_duration );
				}

				if( m_remaining_duration <= 0 )
				{
					if( on_timer_finished_event != null )
					{
						on_timer_finished_event( TimerID );
					}

					if( IsRecurring == true )
					{
						// A recurring timer restarts from the full duration, and its alert is
						// re-armed.
						reset();
					}
					else
					{
						m_remaining_duration = 0;
					}
				}
				else if( m_alert_has_fired == false && m_remaining_duration <= m_alert_time )
				{
					m_alert_has_fired = true;

					if( on_timer_alert_reached_event != null )
					{
						on_timer_alert_reached_event( TimerID );
					}
				}
			}
		}

		/// <summary>
		/// Resets this timer.  Restores the original duration and re-arms the alert.
		/// </summary>
		public override void reset()
		{
			m_alert_has_fired = false;
			// Progress is kept in memory only. It reaches PlayerPrefs only when save is called on
			// a persistent timer.
			m_remaining_duration = m_original_duration;

			if( on_timer_reset_event != null )
			{
				on_timer_reset_event( TimerID );
			}
		}

		public override void save()
		{
			if( IsPersistent == true )
			{
				save_data();
			}
		}

		private void save_data()
		{
			Hashtable table = new Hashtable();

			// The duration, recurring and pausable keys come from the base timer classes.
			// validate_data expects exactly these six keys.
			table[ TIMER_ORIGINAL_DURATION_KEY ] = m_original_duration;
			table[ TIMER_REMAINING_DURATION_KEY ] = m_remaining_duration;
			table[ TIMER_ALERT_TIME_KEY ] = m_alert_time;
			table[ TIMER_ALERT_FIRED_KEY ] = m_alert_has_fired;
			table[ TIMER_RECURRING_KEY ] = IsRecurring;
			table[ TIMER_PAUSABLE_KEY ] = IsPausable;

			string serialized_data = JSONUtility.encode_json( table );
			PlayerPrefs.SetString( build_save_key(), serialized_data );
		}

		public override string ToString()
		{
			return base.ToString()
				+ String.Format( ", Alerts At {0}s remaining", m_alert_time );
		}

		private bool validate_data( Hashtable table )
		{
			// Every key is checked without stopping early, so any missing key makes the load fail.
			bool result = true;

			if( table.ContainsKey( TIMER_ORIGINAL_DURATION_KEY ) == false ) result = false;
			if( table.ContainsKey( TIMER_REMAINING_DURATION_KEY ) == false ) result = false;
			if( table.ContainsKey( TIMER_ALERT_TIME_KEY ) == false ) result = false;
			if( table.ContainsKey( TIMER_ALERT_FIRED_KEY ) == false ) result = false;
			if( table.ContainsKey( TIMER_RECURRING_KEY ) == false ) result = false;
			if( table.ContainsKey( TIMER_PAUSABLE_KEY ) == false ) result = false;

			return result;
		}
	}
}
