/*
 * Carries an instrument ExitCode and uses the code's ToString text as the exception message.
 */
using System;
using Solrato.InstrumentCommunication;

namespace Solrato.Platform20.Control.MethodRun
{
    public class MethodInstrumentErrorException : Exception
    {
        public ExitCode ExitCode { get; private set; }

        public MethodInstrumentErrorException(ExitCode exitCode) : base(exitCode.ToString())
        {
            ExitCode = exitCode;
        }
    }
}
