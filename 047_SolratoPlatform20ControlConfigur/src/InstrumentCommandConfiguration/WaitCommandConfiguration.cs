/*
 * Wraps a single ParameterRange, TimeRange, for the wait command; set in the constructor,
 * read-only afterward.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
    public class WaitCommandConfiguration : IWaitCommandConfiguration
    {
        public WaitCommandConfiguration(ParameterRange timeRange)
        {
            TimeRange = timeRange;
        }

        public ParameterRange TimeRange { get; private set; }
    }
}
