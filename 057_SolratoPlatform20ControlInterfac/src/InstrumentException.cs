/*
 * Base exception for instrument failures. It carries an InstrumentExceptionType and, when built
 * from one, the instrument's ExitCode. The constructor decides the message, which is one of three:
 * the type name alone, the exit code text ("Instrument Offline" when the connection was lost), or
 * "exit code - type" formatted with invariant culture. Derived types can supply their own message
 * through the protected constructor.
 */
using System;
using System.Globalization;

using Solrato.InstrumentCommunication;   

namespace Solrato.Platform20.Control.Interfaces
{
    public class InstrumentException : Exception
    {
        public ExitCode ExitCode
        {
            get;
            private set;
        }

        public InstrumentExceptionType ExceptionType
        {
            get;
            private set;
        }

        public InstrumentException(InstrumentExceptionType exceptionType)
            : base(exceptionType.ToString())
        {
            ExceptionType = exceptionType;
        }

        private static string ExitCodeToString(ExitCode exitCode)
        {
            // A lost connection gets a fixed message in place of the exit code's own text.
            if (exitCode.IsConnectionLost)
            {
                return "Instrument Offline";
            }

            return exitCode.ToString();
        }

        public InstrumentException(ExitCode exitCode)
            : base(ExitCodeToString(exitCode))
        {
            // A lost connection maps to InstrumentOffline and any other exit code maps to
            // InstrumentExitCode, matching the message ExitCodeToString chose.
            if (exitCode.IsConnectionLost)
            {
                ExceptionType = InstrumentExceptionType.InstrumentOffline;
            }
            else
            {
                ExceptionType = InstrumentExceptionType.InstrumentExitCode;
            }
            
            ExitCode = exitCode;
        }

        public InstrumentException(InstrumentExceptionType exceptionType, ExitCode exitCode)
            : base(string.Format(CultureInfo.InvariantCulture, "{0} - {1}", exitCode.ToString(), exceptionType))
        {
            ExceptionType = exceptionType;
            ExitCode = exitCode;
        }

        protected InstrumentException(string message, InstrumentExceptionType exceptionType)
            : base(message)
        {
            ExceptionType = exceptionType;
        }
    }
}
