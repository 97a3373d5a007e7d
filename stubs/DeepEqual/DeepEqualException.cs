// Small stand-in for the unserved DeepEqual library: the exception ShouldDeepEqual/Assert throw on a difference.
using System;

namespace DeepEqual
{
    public class DeepEqualException : Exception
    {
        public DeepEqualException(string message) : base(message)
        {
        }
    }
}
