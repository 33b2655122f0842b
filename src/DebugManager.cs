/*
 * Static debug hub. assert turns a false test into a DeviceUtilities.fatal_assert call, and
 * setting LogLevel stores the level and also pushes it to LoggerUtilities.
 */
using UnityEngine;
using System;

public class DebugManager
{
	public static event Action<LogLevel, string> OnLogEvent;

	private static LogLevel	s_log_level = LogLevel.LogNone;

	public static void assert( bool test_value, object error_message, UnityEngine.Object context_object )
	{
		if( !test_value )
		{
			string debugString = null;
			if( error_message != null )
			{
				debugString = error_message.ToString();
			}

			// A null message, or one whose ToString gives null or an empty string, falls back to
			// the default text.
			if( String.IsNullOrEmpty( debugString ) )
			{
				debugString = "Debug Assertion Failed!";
			}
			DeviceUtilities.fatal_assert( debugString );
		}
	}

	private static string get_function_name( int num_stack_rewinds = 0 )
	{
		return "";
	}

	private static string get_qualified_function_name( int num_stack_rewinds = 0 )
	{
		return null;
	}

	public static LogLevel LogLevel
	{
		get { return s_log_level; }
		set
		{
			s_log_level = value;
			// The setter forwards the level, so LoggerUtilities stays in step with every
			// assignment.
			LoggerUtilities.set_log_level( s_log_level );
		}
	}
}
