/*
 * Fixed runtime estimate built from seconds or from a TimeSpan; for example, 90.0 gives one minute
 * thirty seconds. Update returns the context it is given, leaving it as it was passed in.
 */
namespace Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue
{
    using System;

    public class RuntimePrediction : IRuntimePredictor
    {
        public RuntimePrediction(double estimatedRuntime)
        {
            EstimatedRuntime = TimeSpan.FromSeconds(estimatedRuntime);
        }

        public RuntimePrediction(TimeSpan estimatedRuntime)
        {
            EstimatedRuntime = estimatedRuntime;
        }

        public TimeSpan EstimatedRuntime { get; }

        public InstrumentActivityContext Update(InstrumentActivityContext inContext)
        {
            return inContext;
        }
    }
}
