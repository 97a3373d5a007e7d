/*
 * Abort option: whether a wash is included.
 */
namespace Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue
{
    public class InstrumentActivityParametersAbort
    {
        public bool IncludeWash { get; set; }
    }
}
