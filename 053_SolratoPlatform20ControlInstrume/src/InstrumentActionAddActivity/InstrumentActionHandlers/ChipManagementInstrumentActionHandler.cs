/*
 * Queues a chip change. When the factory picks this handler for a chip management action,
 * InitInstrumentAction passes the request to the control software and returns that call's queue
 * result unchanged.
 */
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.InstrumentActionHandlers
{
    /// <summary>
    /// Adds a chip change to the activity queue.
    /// </summary>
    internal sealed class ChipManagementInstrumentActionHandler : IInstrumentActionHandler
    {
        private readonly IControlSoftware _controlSoftware;

        public ChipManagementInstrumentActionHandler(IControlSoftware controlSoftware)
        {
            _controlSoftware = controlSoftware;
        }

        public InstrumentActivityRequestResult InitInstrumentAction()
        {
            // The fixed text "Change chip" is the only argument sent with the request.
            return _controlSoftware.AddChipChangeToQueue("Change chip");
        }
    }
}
