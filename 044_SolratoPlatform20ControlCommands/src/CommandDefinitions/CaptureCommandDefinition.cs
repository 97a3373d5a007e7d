/*
 * Defines the parameters of a capture command by reusing the enhancement definition. The
 * constructor builds an enhancement configuration with no inject configuration and the capture
 * volume and flow-rate ranges. DefineParameters passes the builder straight through, so capture
 * gets the enhancement parameter set limited by those two ranges.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
using Solrato.Platform20.Control.Configuration;
using Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration;

namespace Solrato.Platform20.Control.CommandsBusiness.CommandDefinitions
{
    public sealed class CaptureCommandDefinition : ICommandParameterDefiner
    {
        public CaptureCommandDefinition(ICaptureCommandConfiguration configuration)
        {
            Definition = new EnhancementCommandDefinition(
                    new EnhancementCommandConfiguration(injectConfiguration: null, configuration.VolumeRange, configuration.FlowRateRange));
        }

        private EnhancementCommandDefinition Definition { get; }

        public void DefineParameters(ICommandParameterBuilder commandBuilder)
        {
            Definition.DefineParameters(commandBuilder);
        }
    }
}
