/*
 * Exception that carries only a message, passed on to ApplicationException.
 */
using System;

namespace InstrumentSimulator
{
    public class InvalidCommandLineArgumentException : ApplicationException
    {
        public InvalidCommandLineArgumentException(string message)
            : base(message)
        {
        }
    }
}
