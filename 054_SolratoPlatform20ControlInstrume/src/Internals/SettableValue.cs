/*
 * Composes a PipelineSettableValue inside a DispatchedSettableValue, so values reach the pipeline
 * stage synchronously on the dispatcher's thread.
 */
using System.Windows.Threading;
using Viking.Pipeline;

namespace Solrato.Platform20.Control.InstrumentManagement.Internals
{
    internal static class SettableValue
    {
        public static ISettableValue<TValue> CreateDispatched<TValue>(Dispatcher dispatcher, AssignablePipelineStage<TValue> pipeline)
        {
            return new DispatchedSettableValue<TValue>(dispatcher, new PipelineSettableValue<TValue>(pipeline));
        }
    }
}
