/*
 * Holds the inject overheads plus the ranges for injection volume and flow rate of a regeneration
 * command, all set once in the constructor. The reader builds two instances from separate
 * sections, one for normal and one for high-viscosity regeneration, each taking the volume from
 * PRM3 and the flow rate from PRM4.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
    public class RegenerationCommandConfiguration : IRegenerationCommandConfiguration
    {
        public IInjectConfiguration RegenerationInjectConfiguration { get; private set; }
        public ParameterRange InjectionVolume { get; private set; }
        public ParameterRange InjectionFlowRate { get; private set; }

        public RegenerationCommandConfiguration(IInjectConfiguration injectConfiguration, ParameterRange injectionVolume,
                                                ParameterRange injectionFlowRate)
        {
            RegenerationInjectConfiguration = injectConfiguration;
            InjectionVolume = injectionVolume;
            InjectionFlowRate = injectionFlowRate;
        }
    }
}
