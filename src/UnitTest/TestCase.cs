using System.Reflection;

namespace UnitTest
{
    /// <summary>
    /// A test class; each instance runs the one method set by set_test_method.
    /// </summary>
    public class TestCase
    {
        private string m_test_method_name;

        public void set_test_method(string method_name)
        {
            m_test_method_name = method_name;
        }

        /// <summary>
        /// Adds this run to result (a new one when null); an exception of the method is its failure.
        /// </summary>
        public TestResult run(TestResult result)
        {
            if (result == null)
            {
                result = new TestResult();
            }
            result.test_started();
            try
            {
                GetType().GetMethod(m_test_method_name).Invoke(this, null);
            }
            catch (TargetInvocationException error)
            {
                result.test_failed(error.InnerException);
            }
            return result;
        }
    }
}
