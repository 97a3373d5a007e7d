/*
 * Exception for an instrument that is busy; both constructors fix its type to
 * InstrumentExceptionType.InstrumentBusy, and one of them also takes a message.
 */
using Solrato.Platform20.Control.Interfaces;
using System;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    [Serializable]
    public class InstrumentBusyException : InstrumentException
    {
        public InstrumentBusyException()
            : base(InstrumentExceptionType.InstrumentBusy)
        {
        }

        public InstrumentBusyException(string message)
            : base(message, InstrumentExceptionType.InstrumentBusy)
        {
        }
    }
}
