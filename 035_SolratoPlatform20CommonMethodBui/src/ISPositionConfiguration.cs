/*
 * Exposes two volume settings as strings, alongside integer dead-volume and rounding-factor
 * values.
 */
namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    public interface ISPositionConfiguration
    {
        string Volume { get; }
        string VolumeIfMix { get; }
        int DeadVolume { get; }
        int RoundingFactor { get; }
    }
}
