/*
 * Instrument exception for bad data. The one-argument constructor fixes the type to
 * BadDataFromInstrument, while the two-argument form lets the caller choose any
 * InstrumentExceptionType.
 */
namespace Solrato.Platform20.Control.Interfaces.Exceptions
{
    /// <summary>
    /// Communication exception for BadData communication problems
    /// </summary>
    public class InstrumentBadDataException : InstrumentException
    {
        public InstrumentBadDataException(string message) 
            : base(message, InstrumentExceptionType.BadDataFromInstrument) { }

        public InstrumentBadDataException(string message, InstrumentExceptionType exceptionType) 
            : base(message, exceptionType) { }
    }
}
