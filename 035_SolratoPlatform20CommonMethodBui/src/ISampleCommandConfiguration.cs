/*
 * Describes sample injection in three modes, HighPerformance, LowSampleConsumption and
 * CleanScreen, each with its own inject configuration, plus one mix configuration. For each mode
 * the interface repeats the same four ranges: volume, flow rate, dissociation time, and a separate
 * dissociation time for 10 and 40 Hz.
 */
namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    public interface ISampleCommandConfiguration
    {
        IInjectConfiguration HighPerformance { get; }
        IInjectConfiguration LowSampleConsumption { get; }
        IInjectConfiguration CleanScreen { get; }
        IMixCommandConfiguration Mix { get; }
        
        ParameterRange VolumeRangeHighPerformance { get; }
        ParameterRange FlowRateRangeHighPerformance { get; }
        ParameterRange DissTimeRangeHighPerformance { get; }
        ParameterRange DissTimeRangeHighPerformance10And40Hz { get; }

        ParameterRange VolumeRangeLowConsumption { get; }
        ParameterRange FlowRateRangeLowConsumption { get; }
        ParameterRange DissTimeRangeLowConsumption { get; }
        ParameterRange DissTimeRangeLowConsumption10And40Hz { get; }

        ParameterRange VolumeRangeCleanScreen { get; }
        ParameterRange FlowRateRangeCleanScreen { get; }
        ParameterRange DissTimeRangeCleanScreen { get; }
        ParameterRange DissTimeRangeCleanScreen10And40Hz { get; }
    }
}
