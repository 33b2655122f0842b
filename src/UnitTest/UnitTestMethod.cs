/*
 * Marker attribute for test methods, which TestSuite collects from public methods. AllowMultiple
 * is false, so a method can carry it at most once.
 */
using System;

namespace UnitTest
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class UnitTestMethod : Attribute
    {
        //---------------------------------------------------------------------
        // Methods
        //---------------------------------------------------------------------
        public UnitTestMethod()
        {
        }
    }
}
