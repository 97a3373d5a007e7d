/*
 * Turns an exit code into an exception. Create returns an InstrumentOfflineException when the code
 * reports a lost connection, and otherwise an InstrumentExitCodeException that carries the code.
 */
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.Interfaces;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    public class InstrumentExitCodeException : InstrumentException
    {
        /// <summary>
        /// The declared return type means InstrumentOfflineException derives from this class, so
        /// catching InstrumentExitCodeException also catches the offline case.
        /// </summary>
        public static InstrumentExitCodeException Create(ExitCode exitCode)
        {
            if (!exitCode.IsConnectionLost)
            {
                return new InstrumentExitCodeException(exitCode);
            }

            return new InstrumentOfflineException();

        }

        public InstrumentExitCodeException(ExitCode exitCode)
            : base(exitCode)
        {
        }
    }
}
