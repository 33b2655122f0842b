/*
 * Test reporter whose failure hook reads a TestException's Description into a local, and whose
 * summary hook is empty.
 */
using System;
using UnitTest;

public class DefaultTestReporter : TestReporter
{
	protected override void log_failure( Exception error )
	{
		if( error != null )
		{
			string debugString = String.Empty;
			// This is an exact type match, so subclasses of TestException skip this branch.
			if( typeof( TestException ) == error.GetType() )
			{
				TestException testException = error as TestException;
				debugString = testException.Description;
			}
		}
	}

	protected override void log_summary()
	{
	}
}
