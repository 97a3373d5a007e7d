/*
 * Pairs the mix inject configuration with ParameterRange bounds for the volume, the mix ratio and
 * the mix wait time.
 */
namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    public interface IMixCommandConfiguration
    {
        IInjectConfiguration MixInjectConfiguration { get; }
        ParameterRange VolumeRange { get; }
        ParameterRange MixRatioRange { get; }
        ParameterRange MixWaitTimeRange { get; }
    }
}
