/*
 * Finds the TestCase subclasses in all loaded assemblies, gathers their marked methods into one
 * TestSuite, runs it, and hands the result to a reporter.
 */
using System;
using System.Reflection;

namespace UnitTest
{
    public class UnitTestManager
    {
        //---------------------------------------------------------------------
        // Methods
        //---------------------------------------------------------------------
        public UnitTestManager()
        {
        }
        
        //---------------------------------------------------------------------

        public static void execute_unit_tests(TestReporter reporter)
        {
            DebugManager.LogLevel = LogLevel.LogVerbose;
            TestSuite suite = new TestSuite();

            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            
            foreach (Assembly assembly in assemblies)
            {
                Type[] types = assembly.GetTypes();
                
                foreach (Type type in types)
                {
                    // Only direct subclasses pass this BaseType check, so a class that derives
                    // from another TestCase subclass is skipped. A public parameterless
                    // constructor is also required for CreateInstance.
                    if ((type.BaseType == typeof(TestCase)) && 
                         type.GetConstructor(Type.EmptyTypes) != null)
                    {
                        // This instance only identifies the type. The suite constructs a separate
                        // instance for each marked method.
                        TestCase test_case = Activator.CreateInstance(type) as TestCase;
                        
						if (test_case != null)
						{
							suite.add_all_tests_from_case(test_case);
						}
                    }
                }
            }

            TestResult result = suite.run(null);

            // A null reporter falls back to DefaultTestReporter.
            if (reporter == null)
            {
                reporter = new DefaultTestReporter();
            }

            reporter.log_results(result);
        }
    }
}
