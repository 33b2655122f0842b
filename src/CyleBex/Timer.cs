using System;

namespace CyleBex
{
	/// <summary>
	/// Base of the CyleBex timers: an id (which names its saved data), its kind and flags, and the
	/// time left before its target.
	/// </summary>
	public abstract class Timer
	{
		protected const	string					TIMER_ORIGINAL_DURATION_KEY		= "OriginalDuration";
		protected const	string					TIMER_PAUSABLE_KEY				= "Pausable";
		protected const	string					TIMER_RECURRING_KEY				= "Recurring";
		protected const	string					TIMER_REMAINING_DURATION_KEY	= "RemainingDuration";
		private const	string					TIMER_SAVE_KEY_PREFIX			= "CyleBex.Timer:";

		private			bool					m_paused;

		public static	Action<string>			on_timer_reset_event;

		public string TimerID { get; protected set; }

		public TimerType TimerType { get; protected set; }

		public bool IsPersistent { get; protected set; }

		public bool IsPausable { get; protected set; }

		public bool IsRecurring { get; protected set; }

		/// <summary>
		/// Only a pausable timer can be paused.
		/// </summary>
		public bool Paused
		{
			get { return m_paused; }
			set { m_paused = value && IsPausable; }
		}

		public abstract TimeSpan OriginalDuration { get; }

		public abstract DateTime TargetDate { get; }

		public abstract TimeSpan TimeRemaining { get; }

		/// <summary>
		/// The key depends on the id only, so a timer loads before its type is known.
		/// </summary>
		protected string build_save_key()
		{
			return TIMER_SAVE_KEY_PREFIX + TimerID;
		}

		public abstract void clear();

		public abstract void reset();

		public abstract void save();

		public override string ToString()
		{
			return String.Format( "TimerID={0}, TimerType={1}, Paused={2}, Recurring={3}, Persistent={4}", TimerID, TimerType, Paused, IsRecurring, IsPersistent );
		}
	}
}
