using Solrato.Platform20.Control.CommandsBusiness;
using Solrato.Platform20.Control.CommandsBusiness.CommandDefinitions;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Commands;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
    /// <summary>
    /// Builds the command-to-parameter map for the 8K instrument from its command configuration.
    /// </summary>
    public static class Series8ParameterDefinitions
    {
        public static IParameterDefiner CreateFor8K(IInstrumentCommandConfiguration configuration)
        {
            // The analyte parameters of the 8K.
            var analyteCommandConfig = new AnalyteCommandDefinition(configuration.SampleCommandConfiguration);
            // Fallback for InjectAndElute, used only when the configuration supplies none;
            // the inject limits are empty strings and the ranges are fixed here.
            var injectAndEluteDefinition = new InjectAndEluteCommandDefinition(new Configuration.InstrumentCommandConfiguration.InjectAndEluteCommandConfiguration
            (
                Configuration.InstrumentCommandConfiguration.InjectConfiguration.ForInjectAndElute(
                    "",
                    "",
                    "",
                    "",
                    ""),

                new ParameterRange(-1, 123456),
                null,
                new ParameterRange(-1, 123),
                null,
                null));

            // Optional commands resolve in different ways: ABA falls back to the one-needle
            // variant, Dual to NoCommandDefinition.Instance, and Poly to a null entry, so readers
            // of this map must accept a null definer for Poly.
            IParameterDefiner definer = new CommandDeclarer(new System.Collections.Generic.Dictionary<CommandType, ICommandParameterDefiner>
            {
                [CommandType.Capture] = new CaptureCommandDefinition(configuration.CaptureCommandConfiguration),
                [CommandType.Analyte] = analyteCommandConfig,
                [CommandType.Regeneration] = new RegenerationCommandDefinition(configuration.RegenerationCommandConfiguration, configuration.RegenerationHighViscosityCommandConfiguration),
                [CommandType.Enhancement] = new EnhancementCommandDefinition(configuration.EnhancementCommandConfiguration),
                [CommandType.CarryOverControl] = new CarryOverCommandDefinition(),
                [CommandType.Wash] = new WashCommandDefinition(),
                [CommandType.Wait] = new WaitCommandConfiguration(configuration.WaitCommandConfiguration),
                [CommandType.EjectTray] = new EjectTrayCommandDefinition(),
                [CommandType.Aba] = configuration.AbaCommandConfiguration != null ?
                  new AbaCommandDefinition(configuration.AbaCommandConfiguration)
                : new AbaOneNeedleCommandDefinition(configuration.AbaOneNeedleCommandConfiguration),
                [CommandType.Dual] = configuration.DualCommandConfiguration != null ?
                  new DualCommandDefinition(configuration.DualCommandConfiguration)
                : NoCommandDefinition.Instance,

                [CommandType.SingleCycleKinetics] = new SckCommandDefinition(configuration.SingleCycleKineticsCommandConfiguration, 2, 9),
                [CommandType.SolventCorrectionClassic] = new SolventCorrectionCommandDefinition(8),
                [CommandType.Poly] = configuration.PolyCommandConfiguration != null ? new PolyCommandDefinition(configuration.PolyCommandConfiguration) : null,
                // Immobilization inject and wash commands carry the Analyte and Wash types here,
                // which the entries above already hold.
                [CommandType.ImmobilizationLigandAimForInject] = new ImmobilizationAimForCommandDefinition(configuration.ImmobilizationLigandAimForCommandConfiguration),
                [CommandType.ImmobilizationLigandTestInjection] = new ImmobilizationLigandCommandDefinition(configuration.ImmobilizationCommandConfiguration, true),

                [CommandType.InjectAndElute] = configuration.InjectAndEluteCommandConfiguration != null ?
               new InjectAndEluteCommandDefinition(configuration.InjectAndEluteCommandConfiguration)
                : injectAndEluteDefinition

            });

            return definer;
        }
    }
}
