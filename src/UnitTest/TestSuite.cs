/*
 * Collects test instances by reflection and runs them in sequence. add_all_tests_from_case scans a
 * case's public methods for UnitTestMethod. For each marked method, it builds a new instance of
 * the case's type and tells that instance which method to run. run passes one TestResult through
 * every collected test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnitTest
{
    public class TestSuite
    {
        //---------------------------------------------------------------------
        // Data
        //---------------------------------------------------------------------
        private List<TestCase>          m_tests         = new List<TestCase>();

        //---------------------------------------------------------------------
        // Methods
        //---------------------------------------------------------------------
        public TestSuite()
        {
        }

        //---------------------------------------------------------------------

        public void add_all_tests_from_case(TestCase test)
        {
            if (test == null)
            {
                throw new System.Exception("Invalid test case encountered.");
            }

            Type type = test.GetType();
            // GetMethods returns public methods, including inherited ones, so marked public
            // methods on a base class are collected too.
            MethodInfo[] methods = type.GetMethods();
            for (int i = 0; i < methods.Length; ++i)
            {
                MethodInfo method = methods[i];

                IList attributes = method.GetCustomAttributes(typeof(UnitTestMethod), false);
                
                foreach (object attr in attributes)
                {
                    if (attr is Attribute)
                    {
                        ConstructorInfo[] constructors = type.GetConstructors();
                        
                        if (0 < constructors.Length)
                        {                        
                            // Invoke(null) passes no arguments, so the first public constructor
                            // has to be parameterless. Each marked method gets its own fresh
                            // instance instead of sharing the case that was passed in.
                            TestCase suite_test_case = constructors[0].Invoke(null) as TestCase;
                            
                            suite_test_case.set_test_method(method.Name);
                        
                            m_tests.Add(suite_test_case);
                        }
                    }
                }
            }
        }

        //---------------------------------------------------------------------

        ~TestSuite()
        {
            m_tests = null;    
        }

        //---------------------------------------------------------------------

        public TestResult run(TestResult result)
        {           
            foreach (TestCase t in m_tests)
            {
                // Each test receives the result the previous test returned. With no collected
                // tests, the incoming result, possibly null, is returned unchanged.
                result = t.run(result);
            }

            return result;
        }
    }
}
