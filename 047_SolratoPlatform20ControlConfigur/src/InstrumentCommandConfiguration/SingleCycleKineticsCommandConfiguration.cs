/*
 * Immutable settings for single cycle kinetics: separate inject configurations for the first,
 * middle and last injection, plus ranges for injection volume, flow rate, dissociation time,
 * 10And40Hz dissociation time and molecular weight, all set once in the constructor.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
    public class SingleCycleKineticsCommandConfiguration : ISingleCycleKineticsCommandConfiguration
    {
        /// <summary>
        /// The inject arguments come first, in first, middle, last order; the five ranges that
        /// follow share one type, so the compiler can't catch two of them swapped.
        /// </summary>
        public SingleCycleKineticsCommandConfiguration(IInjectConfiguration firstInject, IInjectConfiguration middleInjects, IInjectConfiguration lastInject,
            ParameterRange injectionVolume, ParameterRange injectionFlowRate,
            ParameterRange dissociationTimeRange, ParameterRange dissociation10And40HzTimeRange,
            ParameterRange molecularWeightRange)
        {
            FirstInject = firstInject;
            MiddleInjects = middleInjects;
            LastInject = lastInject;
            InjectionVolume = injectionVolume;
            InjectionFlowRate = injectionFlowRate;
            DissociationTimeRange = dissociationTimeRange;
            Dissociation10And40HzTimeRange = dissociation10And40HzTimeRange;
            MolecularWeightRange = molecularWeightRange;
        }

        public IInjectConfiguration FirstInject { get; private set; }
        public IInjectConfiguration MiddleInjects { get; private set; }
        public IInjectConfiguration LastInject { get; private set; }

        public ParameterRange InjectionVolume { get; private set; }
        public ParameterRange InjectionFlowRate { get; private set; }
        public ParameterRange DissociationTimeRange { get; private set; }
        public ParameterRange Dissociation10And40HzTimeRange { get; private set; }

        /// <summary>
        /// Each instance holds its own value, set by its constructor.
        /// </summary>
        public ParameterRange MolecularWeightRange { get; private set; }
    }
}
