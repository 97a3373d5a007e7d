/*
 * Adds an immobilization checkpoint to the activity queue through the control software and passes
 * the queue result back to the caller.
 */
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.InstrumentActionHandlers
{
    public class ImmobilizationCheckpointInstrumentActionHandler : IInstrumentActionHandler
    {
        private readonly Interfaces.IControlSoftware _controlSoftware;

        public ImmobilizationCheckpointInstrumentActionHandler(Interfaces.IControlSoftware controlSoftware)
        {
            _controlSoftware = controlSoftware;
        }

        public InstrumentActivityRequestResult InitInstrumentAction()
        {
            // The result comes straight from the control software, with no arguments needed.
            return _controlSoftware.AddImmobilizationCheckpointToQueue();
        }
    }
}
