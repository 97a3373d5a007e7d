/*
 * Exposes the inject settings and the allowed ParameterRange bounds for pre-injection time,
 * analyte volume, flow rate, post-injection time and total volume.
 */
namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    public interface IAbaCommandConfiguration
    {
        IInjectConfiguration InjectConfiguration { get; }
        ParameterRange PreInjectionTime { get; }
        ParameterRange AnalyteVolume { get; }
        ParameterRange FlowRate { get; }
        ParameterRange PostInjectionTime { get; }

        ParameterRange TotalVolume { get; }
    }
}
