/*
 * Contract for handlers that start an instrument action and return its request result.
 */
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.InstrumentActionHandlers
{
    public interface IInstrumentActionHandler
    {
        InstrumentActivityRequestResult InitInstrumentAction();
    }
}
