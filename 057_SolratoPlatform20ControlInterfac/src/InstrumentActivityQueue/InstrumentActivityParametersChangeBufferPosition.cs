/*
 * Wraps the BufferPosition an activity should switch to; it is given at construction and can still
 * be set afterwards.
 */
namespace Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue
{
    public class InstrumentActivityParametersChangeBufferPosition
    {
        public BufferPosition UsePosition { get; set; }

        public InstrumentActivityParametersChangeBufferPosition(BufferPosition usePosition)
        {
            UsePosition = usePosition;
        }
    }
}
