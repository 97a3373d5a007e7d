/*
 * Abstraction for starting standby that returns the started instrument activity.
 */
using Solrato.Platform20.Control.Interfaces;

namespace Solrato.Platform20.Control.ViewModels
{
    public interface IStandbyStarter
    {
        IInstrumentActivity StartStandby();
    }
}
