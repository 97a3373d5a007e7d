/*
 * Holds the overhead strings and three ranges for a mix step, set once by the constructor. The
 * reader fills it from a mix section for the overheads, volume (PRM6) and ratio (PRM7), and from a
 * separate wait section (PRM1) for the wait time.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
    public class MixCommandConfiguration : IMixCommandConfiguration
    {
        public IInjectConfiguration MixInjectConfiguration { get; private set; }
        public ParameterRange VolumeRange { get; private set; }
        public ParameterRange MixRatioRange { get; private set; }
        public ParameterRange MixWaitTimeRange { get; private set; }

        public MixCommandConfiguration(IInjectConfiguration mixInjectConfiguration,
                                       ParameterRange volumeRange, ParameterRange mixRatioRange, ParameterRange mixWaitTimeRange)
        {
            MixInjectConfiguration = mixInjectConfiguration;
            VolumeRange = volumeRange;
            MixRatioRange = mixRatioRange;
            MixWaitTimeRange = mixWaitTimeRange;
        }
    }
}
