/*
 * Launches the instrument terminal external tool through the control software for the
 * SolratoTerminal action, and returns no queue result.
 */
using Solrato.Platform20.Control.ApplicationManagement.Models;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.InstrumentActionHandlers
{
    internal sealed class GETerminalInstrumentActionHandler : IInstrumentActionHandler
    {
        private readonly IControlSoftware _controlSoftware;

        public GETerminalInstrumentActionHandler(IControlSoftware controlSoftware)
        {
            _controlSoftware = controlSoftware;
        }

        public InstrumentActivityRequestResult InitInstrumentAction()
        {
            // The tool starts at once, and nothing is placed in the activity queue.
            StartExternalServiceToolModel.StartInstrumentTerminal(_controlSoftware);

            return null;
        }
    }
}
