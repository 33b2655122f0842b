/*
 * Stores dates and durations in PlayerPrefs as 64-bit integers written in text and parsed back. A
 * key that is missing or unparsable yields the caller's default.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace CyleBex
{
	/// <summary>
	/// Keeps dates and time spans in PlayerPrefs as invariant numbers (DateTime.ToBinary, ticks).
	/// </summary>
	public static class TimeSaver
	{
		public static void save_date( string key, DateTime date )
		{
			// ToBinary keeps the DateTime kind, so a UTC date loads back as UTC; the invariant
			// culture keeps the digits parseable in any locale.
			PlayerPrefs.SetString( key, date.ToBinary().ToString( CultureInfo.InvariantCulture ) );
		}

		public static DateTime load_date( string key, DateTime default_value )
		{
			long binary;
			// A missing key reads as an empty string, TryParse fails on it, and default_value is
			// returned.
			return long.TryParse( PlayerPrefs.GetString( key, string.Empty ), NumberStyles.Integer, CultureInfo.InvariantCulture, out binary ) ? DateTime.FromBinary( binary ) : default_value;
		}

		public static void save_time_span( string key, TimeSpan time_span )
		{
			// Ticks are 100 ns each, so a 1-second span is stored as "10000000".
			PlayerPrefs.SetString( key, time_span.Ticks.ToString( CultureInfo.InvariantCulture ) );
		}

		public static TimeSpan load_time_span( string key, TimeSpan default_value )
		{
			long ticks;
			return long.TryParse( PlayerPrefs.GetString( key, string.Empty ), NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks ) ? new TimeSpan( ticks ) : default_value;
		}

		public static void delete_data( string key )
		{
			PlayerPrefs.DeleteKey( key );
		}
	}
}
