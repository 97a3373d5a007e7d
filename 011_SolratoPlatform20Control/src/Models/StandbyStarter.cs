/*
 * Starts instrument standby by passing an empty Guid and standby parameters built with 0 to the
 * instant activity starter, and returns the activity that call produces.
 */
using System;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.ViewModels;

namespace Solrato.Platform20.Control.Models
{
    public class StandbyStarter : IStandbyStarter
    {
        private readonly IInstrumentInstantActivityStarter _instrumentInstantActivityStarter;

        public StandbyStarter(IInstrumentInstantActivityStarter instrumentInstantActivityStarter)
        {
            _instrumentInstantActivityStarter = instrumentInstantActivityStarter;
        }

        public IInstrumentActivity StartStandby()
        {
            return _instrumentInstantActivityStarter.StartStandby(default(Guid), new InstrumentActivityParametersStandby(0));
        }
    }
}
