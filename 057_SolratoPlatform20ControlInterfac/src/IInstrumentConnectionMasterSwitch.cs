using Solrato.InstrumentCommunication;

namespace Solrato.Platform20.Control.Interfaces
{
    /// <summary>
    /// Interface for full stop of instrument communications (connection).
    /// </summary>
    public interface IInstrumentConnectionMasterSwitch
    {
        /// <summary>
        /// Switches communication with the instrument at this address on or off. The enable flag
        /// decides the direction, so one call both stops and restores the connection.
        /// </summary>
        void EnableConnection(InstrumentAddress address, bool enable);
    }
}
