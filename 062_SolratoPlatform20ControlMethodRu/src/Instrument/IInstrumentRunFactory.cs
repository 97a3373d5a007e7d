/*
 * Declares a factory that creates an IInstrumentRun for a given instrument address.
 */
namespace Solrato.Platform20.Control.MethodRun.Instrument {
    using Solrato.InstrumentCommunication;

    public interface IInstrumentRunFactory {
        IInstrumentRun Create(InstrumentAddress address);
    }
}
