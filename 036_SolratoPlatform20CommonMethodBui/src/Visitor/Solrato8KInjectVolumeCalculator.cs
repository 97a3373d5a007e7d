/*
 * Builds a volume calculator from an instrument command configuration by constructing one
 * configuration object per command type from its sections. These objects are passed to the
 * aggregate base in the order of its constructor parameters. Every configuration except Wait also
 * receives the shared S-position configuration, and Wait takes no settings at all.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.CommandConfiguration;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor
{
    public class Solrato8KInjectVolumeCalculator : AggregateInjectVolumeCalculator
    {
        /// <summary>
        /// Some sections are reused. General commands use the analyte configuration class over the
        /// sample section, the dual-part-A configuration reads the same dual section as Dual, and
        /// immobilization wash reads the ordinary wash section. The arguments must stay in the base
        /// constructor's order, from analyte through to immobilization wash.
        /// </summary>
        public Solrato8KInjectVolumeCalculator(IInstrumentCommandConfiguration configuration) : base(
            new AnalyteCommandConfiguration<Models.Commands.AnalyteCommand>(configuration.SampleCommandConfiguration, configuration.SPositionConfiguration),
            new AbaCommandConfiguration(configuration.AbaCommandConfiguration, configuration.SPositionConfiguration),
            new CarryOverCommandConfiguration(configuration.CarryOverCommandConfiguration, configuration.SPositionConfiguration),
            new CaptureCommandConfiguration(configuration.CaptureCommandConfiguration, configuration.SPositionConfiguration),
            new DualCommandConfiguration(configuration.DualCommandConfiguration, configuration.SPositionConfiguration),
            new DualPartACommandConfiguration(configuration.DualCommandConfiguration, configuration.SPositionConfiguration),
            new EnhancementCommandConfiguration(configuration.EnhancementCommandConfiguration, configuration.SPositionConfiguration),
            new AnalyteCommandConfiguration<Models.Commands.GeneralCommand>(configuration.SampleCommandConfiguration, configuration.SPositionConfiguration),
            new RegenerationCommandConfiguration(configuration.RegenerationCommandConfiguration, configuration.SPositionConfiguration),
            new SingleCycleKineticsCommandConfiguration(configuration.SingleCycleKineticsCommandConfiguration, configuration.SPositionConfiguration),
            new SolventCorrectionClassicCommandConfiguration(configuration.SolventCorrectionClassicCommandConfiguration, configuration.SPositionConfiguration),
            new WaitCommandConfiguration(),
            new WashCommandConfiguration(configuration.WashCommandConfiguration, configuration.SPositionConfiguration),
            new InjectImmobilizationCommandConfiguration(configuration.ImmobilizationCommandConfiguration, configuration.SPositionConfiguration),
            new WashImmobilizationCommandConfiguration(configuration.WashCommandConfiguration, configuration.SPositionConfiguration)
        )
        {
        }
    }
}
