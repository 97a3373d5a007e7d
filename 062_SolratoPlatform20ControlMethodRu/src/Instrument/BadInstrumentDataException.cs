using System;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.MethodRun.Instrument
{
    /// <summary>
    /// Exception thrown when there is bad or missing instrument data.
    /// Calling an instrument command that needs instrument data that
    /// has not yet been fetched from the instrument will trigger this
    /// exception.
    /// </summary>
    public class BadInstrumentDataException : Exception
    {
        public BadInstrumentDataException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Wraps the underlying cause when instrument data cannot be used.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
        public BadInstrumentDataException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
