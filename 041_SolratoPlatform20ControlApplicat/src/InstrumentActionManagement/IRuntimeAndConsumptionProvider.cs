/*
 * Declares one contract that takes a queued instrument activity request and the control software,
 * and sets runtime and consumption on that request.
 */
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.ApplicationManagement.InstrumentActionManagement
{
    public interface IRuntimeAndConsumptionProvider
    {
        void SetRuntimeAndConsumption(IInstrumentActivityQueuedRequest activity, IControlSoftware controlSoftware);
    }
}
