/*
 * Counts down to a target DateTime measured against NetworkTime's clock, not local frame time. The
 * target is the network date plus the duration; DateTime.MaxValue marks it as unset until a
 * network date is known. The per-frame listener only decides when to query the network again.
 * Finishing is detected in the network-date listener, which raises on_timer_finished_event once.
 * Duration, target and the finished flag are stored through TimeSaver and PlayerPrefs under keys
 * derived from build_save_key(). load builds an instance with the private constructor, reads those
 * keys, then subscribes through init.
 */
using UnityEngine;
using System;

namespace CyleBex
{
	/// <summary>
	/// A timer that uses an outside source to get the time at which the timer began.
	/// Usually used with an outside time source such as the network or the system clock.
	/// Because this is usually maintained outside the client machine, cheating is greatly reduced.
	/// </summary>
	public class TimerNetwork : Timer
	{
		private const	string					TIMER_COMPLETE_KEY				= "TimerComplete";
		private const	string					TIMER_TARGET_NETWORK_DATE_KEY	= "TargetNetworkDate";

		/// <summary>
		/// Holds the seconds accumulated from frame deltas since the last network query. It is
		/// compared against TimeRemaining to decide when to query again.
		/// </summary>
		private			float					m_internal_update_timer;
		private			TimeSpan				m_original_duration				= TimeSpan.Zero;
		/// <summary>
		/// MaxValue is the unset sentinel. init, on_network_date_update_listener and reset test for
		/// it or assign it.
		/// </summary>
		private			DateTime				m_target_date					= DateTime.MaxValue;
		private			bool					m_timer_finished;

		/// <summary>
		/// These events are static, so every network timer raises them, and the timer id is passed
		/// to tell timers apart.
		/// </summary>
		public static	Action<string>			on_timer_finished_event;
		public static	Action<string, DateTime>	on_timer_target_set_event;

		/// <summary>
		/// This constructor is used only by load. Fields keep their defaults until load_timer fills
		/// them.
		/// </summary>
		private TimerNetwork( string timer_id )
		{
			TimerID = timer_id;
		}

		public TimerNetwork( string timer_id, TimeSpan duration )
		{
			TimerID = timer_id;
			TimerType = TimerType.Network;

			m_original_duration = duration;
			if( NetworkTime.IsLoginDateSet )
			{
				// For example, a projected time of 100 s plus a 600 s duration gives a target at
				// 700 s. Without a login date the target stays MaxValue and is filled in later.
				m_target_date = NetworkTime.ProjectedDate.Add( duration );
				if( on_timer_target_set_event != null )
				{
					on_timer_target_set_event( TimerID, m_target_date );
				}
			}

			init();
			// The timer is saved straight away, even while the target is still MaxValue.
			save();
		}

		public override void clear()
		{
			// clear must run to end a timer. Until then the instance stays subscribed to both
			// events and keeps receiving callbacks.
			TimeSaver.delete_data( build_save_key() + ":" + TIMER_ORIGINAL_DURATION_KEY );
			TimeSaver.delete_data( build_save_key() + ":" + TIMER_TARGET_NETWORK_DATE_KEY );
			TimeSaver.delete_data( build_save_key() + ":" + TIMER_COMPLETE_KEY );

			NetworkTime.on_date_query_success_event -= on_network_date_update_listener;
			UnityEventManager.Instance.on_unity_update_event -= on_unity_update_listener;
		}

		private void init()
		{
			NetworkTime.on_date_query_success_event += on_network_date_update_listener;
			UnityEventManager.Instance.on_unity_update_event += on_unity_update_listener;
			if( NetworkTime.IsLoginDateSet == false )
			{
				// No date is known yet, so a query is requested here. The target is then set in
				// on_network_date_update_listener.
				NetworkTime.update_network_date();
			}
			else
			{
				if( m_target_date == DateTime.MaxValue )
				{
					// This fills a target that is still unset, using the last confirmed date,
					// whereas the constructor uses ProjectedDate.
					m_target_date = NetworkTime.LastConfirmedDate.Add( OriginalDuration );
					if( on_timer_target_set_event != null )
					{
						on_timer_target_set_event( TimerID, m_target_date );
					}
				}
			}
		}

		public static TimerNetwork load( string timer_id )
		{
			TimerNetwork result = new TimerNetwork( timer_id );
			if( result.load_timer() == true )
			{
				result.init();
				return result;
			}

			return null;
		}

		private bool load_timer()
		{
			m_original_duration = TimeSaver.load_time_span( build_save_key() + ":" + TIMER_ORIGINAL_DURATION_KEY, TimeSpan.Zero );
			m_target_date = TimeSaver.load_date( build_save_key() + ":" + TIMER_TARGET_NETWORK_DATE_KEY, default( DateTime ) );
			// PlayerPrefs.GetInt returns 0 for a missing key, so a missing flag loads as not
			// finished.
			m_timer_finished = PlayerPrefs.GetInt( build_save_key() + ":" + TIMER_COMPLETE_KEY ) == 1;
			TimerType = TimerType.Network;

			// The load fails when either value is missing and came back as its default. A target
			// saved as MaxValue still passes and is filled in later by init or the listener.
			return !( m_original_duration == TimeSpan.Zero || m_target_date == default( DateTime ) );
		}

		private void on_network_date_update_listener( DateTime new_date )
		{
			if( m_target_date == DateTime.MaxValue )
			{
				// This is the deferred case from the constructor: the target is counted from the
				// first network date that arrives.
				m_target_date = new_date.Add( OriginalDuration );
				if( on_timer_target_set_event != null )
				{
					on_timer_target_set_event( TimerID, m_target_date );
				}
			}

			if( m_timer_finished == false )
			{
				// Finishing is checked only here, so it is noticed only after a network response.
				// m_timer_finished keeps the event to one firing until reset.
				if( TimeRemaining.TotalSeconds <= 0 )
				{
					m_timer_finished = true;
					if( on_timer_finished_event != null )
					{
						on_timer_finished_event( TimerID );
					}
				}
			}
		}

		private void on_unity_update_listener( float delta_time )
		{
			if( NetworkTime.IsLoginDateSet == true )
			{
				// Frame time is counted only while time remains and a login date exists, so a
				// finished timer stops querying.
				if( TimeRemaining.TotalSeconds > 0 )
				{
					m_internal_update_timer += delta_time;

					// We are at the point where we need to confirm with the network so we do not overshoot.
					if( m_internal_update_timer >= TimeRemaining.TotalSeconds )
					{
						// The counter restarts at zero so the next query waits for another full
						// span of remaining time.
						m_internal_update_timer = 0;
						NetworkTime.update_network_date();
					}
				}
			}
		}

		/// <summary>
		/// Resets this timer.  Recomputes the target date and clears the finished state.
		/// </summary>
		public override void reset()
		{
			// Set our target date from the last confirmed network date
			if( NetworkTime.IsLoginDateSet == true )
			{
				m_target_date = NetworkTime.LastConfirmedDate.Add(OriginalDuration);
				if( on_timer_target_set_event != null )
				{
					on_timer_target_set_event( TimerID, m_target_date );
				}
			}
			else
			{
				// Without a login date, the target goes back to unset so the next network date
				// recomputes it.
				m_target_date = DateTime.MaxValue;
			}
			// Clearing the flag lets on_timer_finished_event fire again. reset does not save, so
			// the stored state changes only when save is called.
			m_timer_finished = false;

			if( on_timer_reset_event != null )
			{
				on_timer_reset_event( TimerID );
			}
		}

		public override void save()
		{
			save_data();
		}

		private void save_data()
		{
			TimeSaver.save_time_span( build_save_key() + ":" + TIMER_ORIGINAL_DURATION_KEY, m_original_duration );
			TimeSaver.save_date( build_save_key() + ":" + TIMER_TARGET_NETWORK_DATE_KEY, m_target_date );
			PlayerPrefs.SetInt( build_save_key() + ":" + TIMER_COMPLETE_KEY, m_timer_finished == true ? 1 : 0 );
		}

		public override string ToString()
		{
			return base.ToString()
				+ String.Format( ", CurrentTargetDate{0}, OriginalDuration={1}s, RemainingDuration={2}s", m_target_date.ToString(), m_original_duration.TotalSeconds, TimeRemaining.TotalSeconds );
		}

		public override TimeSpan OriginalDuration
		{
			get { return m_original_duration; }
		}

		public override DateTime TargetDate
		{
			get { return m_target_date; }
		}

		public override TimeSpan TimeRemaining
		{
			// This is negative once the target has passed and very large while the target is still
			// MaxValue.
			get { return m_target_date - NetworkTime.ProjectedDate; }
		}
	}
}
