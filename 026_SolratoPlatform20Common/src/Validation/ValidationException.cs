/*
 * Exception type for validation failures. It provides the usual constructors, including the
 * serialization constructor that a [Serializable] exception uses when it is deserialized.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.Common.Validation
{
    [Serializable]
    public class ValidationException : Exception
    {
        public ValidationException()
        {
        }

        public ValidationException(string message)
            : base(message)
        {
        }

        public ValidationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ValidationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
