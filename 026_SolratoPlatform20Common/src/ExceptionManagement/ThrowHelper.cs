/*
 * Argument guards that return the value unchanged when it is valid, so they can be used inline in
 * assignments, and otherwise throw ArgumentOutOfRangeException naming the parameter.
 */
using System;

namespace Solrato.Platform20.Common.ExceptionManagement
{
    public static class ThrowHelper
    {
        public static int AssertNonNegative(int value, string parameterName)
        {
            if (value < 0)
            {
                throw new ArgumentOutOfRangeException(parameterName, parameterName + " must be non-negative");
            }
            return value;
        }

        public static int AssertPositive(int version, string parameterName)
        {
            // Positive means at least 1: zero passes AssertNonNegative but fails here.
            if (version < 1)
            {
                throw new ArgumentOutOfRangeException(parameterName, parameterName + " must be positive");
            }
            return version;
        }
    }
}
