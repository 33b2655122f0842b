using System;

namespace UnitTest
{
    /// <summary>
    /// Hands each failure of a result to log_failure, then calls log_summary with Result set.
    /// </summary>
    public abstract class TestReporter
    {
        protected TestResult Result { get; private set; }

        public void log_results(TestResult result)
        {
            Result = result ?? new TestResult();
            foreach (Exception error in Result.Failures)
            {
                log_failure(error);
            }
            log_summary();
        }

        protected abstract void log_failure(Exception error);

        protected abstract void log_summary();
    }
}
