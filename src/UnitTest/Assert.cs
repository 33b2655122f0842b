namespace UnitTest
{
    public static class Assert
    {
        /// <summary>
        /// Throws TestException carrying the description when value is false. isNotNull relies on
        /// this.
        /// </summary>
        public static void isTrue(bool value, string description)
        {
            if (!value)
            {
                throw new TestException(description);
            }
        }

        public static void isNotNull(object value, string description)
        {
            isTrue(value != null, description);
        }
    }
}
