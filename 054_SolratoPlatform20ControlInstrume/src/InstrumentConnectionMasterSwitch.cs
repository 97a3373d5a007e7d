/*
 * Two ways to switch an instrument connection on or off. One ignores every call, and the other
 * forwards the address and flag to the shared InstrumentCommunicationManager instance.
 */
using System.ComponentModel.Composition;

using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.Interfaces;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    public class DisabledInstrumentConnectionMasterSwitch : IInstrumentConnectionMasterSwitch
    {
        public void EnableConnection(InstrumentAddress address, bool enable){}
    }

    public class InstrumentConnectionMasterSwitch : IInstrumentConnectionMasterSwitch
    {
        public void EnableConnection(InstrumentAddress address, bool enable)
        {
            InstrumentCommunicationManager.Instance.EnableConnection(address, enable);
        }
    }
}
