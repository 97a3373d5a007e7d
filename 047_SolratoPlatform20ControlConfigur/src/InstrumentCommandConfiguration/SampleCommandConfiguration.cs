/*
 * Immutable bundle for sample commands: three IInjectConfiguration settings (HighPerformance,
 * LowSampleConsumption, CleanScreen), a mix configuration, and for each of the three a volume,
 * flow rate, DissTime and 10And40Hz DissTime ParameterRange. The constructor stores its arguments
 * without checks, and private setters keep them fixed afterward, so each instance reads back
 * exactly what it was built with.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
    public class SampleCommandConfiguration : ISampleCommandConfiguration
    {
        /// <summary>
        /// The twelve ranges share one type, so a swapped argument still compiles; they come in
        /// per-mode groups of volume, flow rate, DissTime and 10And40Hz DissTime, in the order
        /// HighPerformance, LowConsumption, CleanScreen.
        /// </summary>
        public SampleCommandConfiguration(IInjectConfiguration highPerformance, IInjectConfiguration lowSampleConsumption, IInjectConfiguration cleanScreen, IMixCommandConfiguration mix,
            ParameterRange volumeRangeHighPerformance, ParameterRange flowRateRangeHighPerformance, ParameterRange dissTimeRangeHighPerformance, ParameterRange dissTimeRangeHighPerformance10And40Hz,
            ParameterRange volumeRangeLowConsumption, ParameterRange flowRateRangeLowConsumption, ParameterRange dissTimeRangeLowConsumption, ParameterRange dissTimeRangeLowConsumption10And40Hz,
            ParameterRange volumeRangeCleanScreen, ParameterRange flowRateRangeCleanScreen, ParameterRange dissTimeRangeCleanScreen, ParameterRange dissTimeRangeCleanScreen10And40Hz)
        {
            HighPerformance = highPerformance;
            LowSampleConsumption = lowSampleConsumption;
            CleanScreen = cleanScreen;
            // Mix is backed by a readonly field rather than an auto-property, but like the others
            // it is written only here.
            _mix = mix;


            VolumeRangeHighPerformance = volumeRangeHighPerformance;
            FlowRateRangeHighPerformance = flowRateRangeHighPerformance;

            VolumeRangeLowConsumption = volumeRangeLowConsumption;
            FlowRateRangeLowConsumption = flowRateRangeLowConsumption;

            DissTimeRangeHighPerformance = dissTimeRangeHighPerformance;
            DissTimeRangeHighPerformance10And40Hz = dissTimeRangeHighPerformance10And40Hz;
            DissTimeRangeLowConsumption = dissTimeRangeLowConsumption;
            DissTimeRangeLowConsumption10And40Hz = dissTimeRangeLowConsumption10And40Hz;

            VolumeRangeCleanScreen = volumeRangeCleanScreen;
            FlowRateRangeCleanScreen = flowRateRangeCleanScreen;
            DissTimeRangeCleanScreen = dissTimeRangeCleanScreen;
            DissTimeRangeCleanScreen10And40Hz = dissTimeRangeCleanScreen10And40Hz;
        }

        public IInjectConfiguration HighPerformance { get; private set; }

        public IInjectConfiguration LowSampleConsumption { get; private set; }

        public IInjectConfiguration CleanScreen { get; private set; }

        public IMixCommandConfiguration Mix { get { return _mix; } }

        public ParameterRange VolumeRangeHighPerformance { get; private set; }

        public ParameterRange FlowRateRangeHighPerformance { get; private set; }

        /// <summary>
        /// Each mode keeps two DissTime ranges side by side; this class does not choose between
        /// them.
        /// </summary>
        public ParameterRange DissTimeRangeHighPerformance { get; private set; }

        public ParameterRange DissTimeRangeHighPerformance10And40Hz { get; private set; }

        public ParameterRange VolumeRangeLowConsumption { get; private set; }

        public ParameterRange FlowRateRangeLowConsumption { get; private set; }

        public ParameterRange DissTimeRangeLowConsumption { get; private set; }

        public ParameterRange DissTimeRangeLowConsumption10And40Hz { get; private set; }

        public ParameterRange VolumeRangeCleanScreen { get; private set; }

        public ParameterRange FlowRateRangeCleanScreen { get; private set; }

        public ParameterRange DissTimeRangeCleanScreen { get; private set; }

        public ParameterRange DissTimeRangeCleanScreen10And40Hz { get; private set; }

        private readonly IMixCommandConfiguration _mix;
    }
}
