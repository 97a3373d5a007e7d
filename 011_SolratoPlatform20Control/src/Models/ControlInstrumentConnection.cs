/*
 * Reports connection state read live from the control software on each access: the connected
 * instrument id, which is null when either the instrument or its current instrument is null, and
 * the service-mode flag.
 */
using Solrato.Platform20.Common.ActionHistory.Interfaces;
using Solrato.Platform20.Control.Interfaces;

namespace Solrato.Platform20.Control.Models
{
    internal class ControlInstrumentConnection : IInstrumetConnection
    {
        private IControlSoftware _controlSoftware;

        public ControlInstrumentConnection(IControlSoftware controlSoftware)
        {
            _controlSoftware = controlSoftware;
        }

        public int? ConnectedInstrumentId
        {
            get
            {
                return _controlSoftware.Instrument?.CurrentInstrument?.InstrumentId;
            }
        }

        public bool IsServiceMode
        {
            get
            {
                return _controlSoftware.IsServiceMode;
            }
        }
    }
}
