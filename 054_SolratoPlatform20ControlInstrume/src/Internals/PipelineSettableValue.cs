/*
 * Adapts an AssignablePipelineStage to ISettableValue by forwarding SetValue to it on the caller's
 * thread. A null stage throws at construction.
 */
using System;
using Viking.Pipeline;

namespace Solrato.Platform20.Control.InstrumentManagement.Internals
{
    internal class PipelineSettableValue<TValue> : ISettableValue<TValue>
    {
        public PipelineSettableValue(AssignablePipelineStage<TValue> pipeline)
        {
            Pipeline = pipeline ?? throw new ArgumentNullException(nameof(pipeline));
        }

        public AssignablePipelineStage<TValue> Pipeline { get; }

        public void SetValue(TValue value)
        {
            Pipeline.SetValue(value);
        }
    }
}
