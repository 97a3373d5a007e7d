/*
 * Signals a lost instrument connection by passing ExitCode.ConnectionLostError to the base
 * exit-code exception, and adds no state of its own.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.InstrumentCommunication;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    [SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
    [Serializable]
    public class InstrumentOfflineException : InstrumentExitCodeException
    {
        public InstrumentOfflineException() : base(ExitCode.ConnectionLostError)
        {
        }
    }           
}
