using UnityEngine;
using System;

/*!
	@ingroup Utilities
	@file DateTimeUtilities.cs
	@brief This file holds several common DateTime utilities.

	Convenience methods for common or platform specific operations are available in this utility class.

 */
public class DateTimeUtilities
{
	/*!
		@brief Provides a static date time that represents epoch for timestamps

		@return Static read only system DateTime representing epoch.
	 */
	public readonly static DateTime UNIX_EPOCH = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );

	/*!
		@brief This method is a convenience which provides the current UTC time since unix epoch in seconds.

		Refer to get_epoch_utc_timestamp_double().

		@return Seconds since midnight UTC epoch in the form of a string.
	 */
	public static string get_epoch_utc_timestamp()
	{
		// The cast truncates the fraction, so 1.7 s past a second boundary still reports the whole
		// second.
		long timestamp = ( long )get_epoch_utc_timestamp_double();
		return Convert.ToString( timestamp );
	}

	/*!
		@brief This method is a convenience which provides the current UTC time since unix epoch in seconds.

		Takes the UtcNow, but then performs an operation to return the number of seconds since unix
		epoch.

		@return Seconds since midnight UTC epoch in the form of a double.
	 */
	public static double get_epoch_utc_timestamp_double()
	{
		return get_timespan_since_epoch().TotalSeconds;
	}

	/*!
	 * @brief Utility to get milliseconds since epoch
	 * @return Milliseconds since epoch
	*/
	public static long get_milliseconds_since_epoch()
	{
		// Truncated to whole milliseconds.
		return ( long )get_timespan_since_epoch().TotalMilliseconds;
	}

	public static TimeSpan get_timespan_since_epoch()
	{
		//	Grab the current date time and return the time span since epoch
		return DateTime.UtcNow - UNIX_EPOCH;
	}

	public static double get_timestamp_from_epoch_double( DateTime date )
	{
		// The date is converted to UTC first. A Local date is shifted by the zone offset, while a
		// Utc date is left as is.
		return ( date.ToUniversalTime() - UNIX_EPOCH ).TotalSeconds;
	}
}
