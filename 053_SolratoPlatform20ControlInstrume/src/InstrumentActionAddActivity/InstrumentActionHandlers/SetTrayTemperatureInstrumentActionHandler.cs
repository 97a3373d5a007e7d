/*
 * Handles the set-tray-temperature action by adding that activity to the instrument queue through
 * the control software.
 */
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.InstrumentActionHandlers
{
    internal sealed class SetTrayTemperatureInstrumentActionHandler : IInstrumentActionHandler
    {
        private readonly IControlSoftware _controlSoftware;

        public SetTrayTemperatureInstrumentActionHandler(IControlSoftware controlSoftware)
        {
            _controlSoftware = controlSoftware;
        }

        public InstrumentActivityRequestResult InitInstrumentAction()
        {
            // The queue call's result, including any error it reports, is passed back to the
            // caller unchanged.
            return _controlSoftware.AddSetTrayTemperatureToQueue(false, null);
        }
    }
}
