/*
 * Immutable flag for an enable-standby request; Enable is set once by the constructor.
 */
namespace Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue
{
    public class InstrumentActivityParametersEnableStandby
    {
        public bool Enable { get; }

        public InstrumentActivityParametersEnableStandby(bool enable)
        {
            Enable = enable;
        }
    }
}
