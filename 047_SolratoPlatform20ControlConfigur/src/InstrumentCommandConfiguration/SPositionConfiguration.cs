/*
 * Immutable holder for ISPositionConfiguration: two volume strings kept as given and two integers,
 * all set once in the constructor without checks.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
    public class SPositionConfiguration : ISPositionConfiguration
    {
        public SPositionConfiguration(string volume, string volumeIfMix, int deadVolume, int roundingFactor)
        {
            Volume = volume;
            VolumeIfMix = volumeIfMix;
            DeadVolume = deadVolume;
            RoundingFactor = roundingFactor;
        }

        public string Volume { get; private set; }
        public string VolumeIfMix { get; private set; }
        public int DeadVolume { get; private set; }
        public int RoundingFactor { get; private set; }
    }
}
