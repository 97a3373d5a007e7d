/*
 * Pairs one inject configuration with ParameterRange bounds for the volume and the flow rate.
 */
namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    public interface ICaptureCommandConfiguration
    {
        IInjectConfiguration CaptureInjectConfiguration { get; }
        ParameterRange VolumeRange { get; }
        ParameterRange FlowRateRange { get; }
    }
}
