using System;

namespace CyleBex
{
	/// <summary>
	/// A timer that counts a duration down in float seconds.
	/// </summary>
	public abstract class TimerDuration : Timer
	{
		protected		float					m_original_duration;
		protected		float					m_remaining_duration;

		public override TimeSpan OriginalDuration
		{
			get { return TimeSpan.FromSeconds( m_original_duration ); }
		}

		public override TimeSpan TimeRemaining
		{
			get { return TimeSpan.FromSeconds( m_remaining_duration ); }
		}

		public override DateTime TargetDate
		{
			get { return DateTime.UtcNow.Add( TimeRemaining ); }
		}
	}
}
