/*
 * Guards that throw rather than return: True and False raise InvalidOperationException with the
 * given message, False by negating its condition, and NotNull raises ArgumentNullException with
 * the given name.
 */
using System;

namespace Dorlezo.Util
{
    public static class Assert
    {
        public static void True(bool condition, string message = "Assertion failed")
        {
            if (!condition)
                throw new InvalidOperationException(message);
        }

        public static void False(bool condition, string message = "Assertion failed")
        {
            True(!condition, message);
        }

        public static void NotNull(object value, string name)
        {
            if (value == null)
                throw new ArgumentNullException(name);
        }
    }
}
