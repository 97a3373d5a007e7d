/*
 * Exposes the inject settings plus ParameterRange bounds for AnalyteVolumeA1, AnalyteVolumeB and
 * AnalyteVolumeA2, and for flow rate and total volume.
 */
namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    public interface IAbaOneNeedleCommandConfiguration
    {
        IInjectConfiguration InjectConfiguration { get; }
        ParameterRange AnalyteVolumeA1 { get; }
        ParameterRange AnalyteVolumeB { get; }
        ParameterRange AnalyteVolumeA2 { get; }
        ParameterRange FlowRate { get; }

        ParameterRange TotalVolume { get; }
    }
}
