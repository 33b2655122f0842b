using System;
using System.Collections.Generic;

namespace UnitTest
{
    /// <summary>
    /// What a run of test cases gave: how many ran, and the exception of each that failed.
    /// </summary>
    public class TestResult
    {
        public int RunCount { get; private set; }
        public List<Exception> Failures { get; private set; }

        public TestResult()
        {
            Failures = new List<Exception>();
        }

        public void test_started()
        {
            RunCount++;
        }

        public void test_failed(Exception error)
        {
            Failures.Add(error);
        }
    }
}
