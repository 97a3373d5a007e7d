/*
 * Groups the immobilization settings: two inject configurations and a nested mix configuration. It
 * also has ParameterRange bounds for ligand flow rate and volume, and for low-consumption
 * dissociation time, flow rate and volume.
 */
namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    public interface IImmobilizationCommandConfiguration
    {
        IInjectConfiguration LowSampleConsumption { get; }
        IInjectConfiguration LigandInjectConfiguration { get; }
        IMixCommandConfiguration Mix { get; }
        ParameterRange FlowRateRangeLigand { get; }
        ParameterRange VolumeRangeLigand { get; }
        ParameterRange DissociationTimeRangeLowConsumption { get; }
        ParameterRange FlowRateRangeLowConsumption { get; }
        ParameterRange VolumeRangeLowConsumption { get; }
    }
}
