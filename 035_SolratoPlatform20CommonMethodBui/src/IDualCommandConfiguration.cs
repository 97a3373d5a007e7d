/*
 * Exposes the inject settings and ParameterRange bounds for pre-injection time and volume, analyte
 * and total volume, and flow rate. It also has two dissociation-time ranges, one of them for 10
 * and 40 Hz.
 */
namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    public interface IDualCommandConfiguration
    {
        IInjectConfiguration InjectConfiguration { get; }
        ParameterRange PreInjectionTime { get; }
        ParameterRange PreInjectionVolume { get; }
        ParameterRange AnalyteVolume { get; }
        ParameterRange TotalVolume { get; }
        ParameterRange FlowRate { get; }
        ParameterRange DissociationTime { get; }
        ParameterRange DissociationTime10And40Hz { get; }
    }
}
