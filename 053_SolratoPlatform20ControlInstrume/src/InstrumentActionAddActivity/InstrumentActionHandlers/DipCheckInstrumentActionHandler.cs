/*
 * Starts the dip check external tool through the control software when the factory selects this
 * handler for a DipCheck action, and returns no queue result.
 */
using Solrato.Platform20.Control.ApplicationManagement.Models;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.InstrumentActionHandlers
{
    internal sealed class DipCheckInstrumentActionHandler : IInstrumentActionHandler
    {
        private readonly IControlSoftware _controlSoftware;

        public DipCheckInstrumentActionHandler(IControlSoftware controlSoftware)
        {
            _controlSoftware = controlSoftware;
        }

        public InstrumentActivityRequestResult InitInstrumentAction()
        {
            // The tool is launched immediately rather than added to the activity queue.
            StartExternalServiceToolModel.StartDipCheck(_controlSoftware);

            return null;
        }
    }
}
