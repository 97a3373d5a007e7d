/*
 * Wraps one IRackTray as activity parameters.
 */
namespace Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue
{
    public class InstrumentActivityParametersRackTray
    {
        public IRackTray RackTray { get; set; }
    }
}
