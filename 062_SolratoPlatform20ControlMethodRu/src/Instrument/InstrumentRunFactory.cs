/*
 * Builds a new InstrumentRun for the given address on every call.
 */
using Solrato.InstrumentCommunication;


namespace Solrato.Platform20.Control.MethodRun.Instrument
{
    public class InstrumentRunFactory : IInstrumentRunFactory
    {
        public IInstrumentRun Create(InstrumentAddress address)
        {
            return new InstrumentRun(address);
        }
    }
}
