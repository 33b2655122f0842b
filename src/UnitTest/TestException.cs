using System;

namespace UnitTest
{
    /// <summary>
    /// Thrown by a failing Assert; Description is the text the assert was given.
    /// </summary>
    public class TestException : Exception
    {
        public string Description { get; private set; }

        public TestException(string description) : base(description)
        {
            Description = description;
        }
    }
}
