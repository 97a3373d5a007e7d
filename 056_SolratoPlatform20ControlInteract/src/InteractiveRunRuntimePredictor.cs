/*
 * Runtime predictor for interactive runs that adds no time and only sets the buffer position.
 * Update returns a clone of the incoming context with its buffer position replaced by
 * UseBufferPosition.
 */
using System;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
    public class InteractiveRunRuntimePredictor : IRuntimePredictor
    {
        public TimeSpan EstimatedRuntime => TimeSpan.Zero;

        public InstrumentActivityContext Update(InstrumentActivityContext inContext)
        {
            var outContext = inContext.Clone();
            outContext.BufferPosition = UseBufferPosition;
            return outContext;
        }

        /// <summary>
        /// The internal setter lets this assembly change the position; later Update calls use the
        /// new value.
        /// </summary>
        internal BufferPosition UseBufferPosition { get; set; }

        public InteractiveRunRuntimePredictor(BufferPosition useBufferPosition)
        {
            UseBufferPosition = useBufferPosition;
        }
    }
}
