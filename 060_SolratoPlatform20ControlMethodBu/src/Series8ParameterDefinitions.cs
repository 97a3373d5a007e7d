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
            // One instance is shared by Sample and Desorb, so both command types offer the same
            // analyte parameters.
            var analyteCommandConfig = new AnalyteCommandDefinition(configuration.SampleCommandConfiguration);
            // Fallback for InjectAndEluteDesorb, used only when the configuration supplies none;
            // the inject limits are empty strings and the ranges are fixed here.
            var injectAndEluteDefinition = new InjectAndEluteCommandDefinition(new Configuration.InstrumentCommandConfiguration.InjectAndEluteCommandConfiguration
            (
                Configuration.InstrumentCommandConfiguration.InjectConfiguration.ForInjectAndElute(
                    minSampleInjects: "",
                    maxSampleInjects: "",
                    minReagentInjects: "",
                    maxReagentInjects: "",
                    maxAdditives: ""),

                new ParameterRange(-1, 123456),
                null,
                new ParameterRange(-1, 123),
                null,
                null));

            // Optional commands resolve in different ways: ABA falls back to the one-needle
            // variant, Dual to NoCommandDefinition.Instance, and Poly to a null entry, so readers
            // of this map must accept a null definer for ModificationPoly.
            IParameterDefiner definer = new CommandDeclarer(new System.Collections.Generic.Dictionary<CommandType, ICommandParameterDefiner>
            {
                [CommandType.Immobilization] = new CaptureCommandDefinition(configuration.CaptureCommandConfiguration),
                [CommandType.Sample] = analyteCommandConfig,
                [CommandType.Regeneration] = new RegenerationCommandDefinition(configuration.RegenerationCommandConfiguration, configuration.RegenerationHighViscosityCommandConfiguration),
                [CommandType.Enhancement] = new EnhancementCommandDefinition(configuration.EnhancementCommandConfiguration),
                [CommandType.Desorb] = analyteCommandConfig,
                [CommandType.CarryOver] = new CarryOverCommandDefinition(),
                [CommandType.Wash] = new WashCommandDefinition(),
                [CommandType.Wait] = new WaitCommandConfiguration(configuration.WaitCommandConfiguration),
                [CommandType.EjectTray] = new EjectTrayCommandDefinition(),
                [CommandType.ModificationAba] = configuration.AbaCommandConfiguration != null ?
                  (ICommandParameterDefiner)new AbaCommandDefinition(configuration.AbaCommandConfiguration)
                : new AbaOneNeedleCommandDefinition(configuration.AbaOneNeedleCommandConfiguration),
                [CommandType.ModificationDual] = configuration.DualCommandConfiguration != null ?
                  (ICommandParameterDefiner)new DualCommandDefinition(configuration.DualCommandConfiguration)
                : NoCommandDefinition.Instance,

                [CommandType.ModificationSck] = new SckCommandDefinition(configuration.SingleCycleKineticsCommandConfiguration, 2, 9),
                [CommandType.SolventCorrection] = new SolventCorrectionCommandDefinition(8),
                [CommandType.ModificationPoly] = configuration.PolyCommandConfiguration != null ? new PolyCommandDefinition(configuration.PolyCommandConfiguration) : null,
                [CommandType.LigandImmobilization] = new ImmobilizationInjectCommandDefinition(configuration.ImmobilizationCommandConfiguration),
                [CommandType.LigandImmobilizationInject] = new ImmobilizationLigandCommandDefinition(configuration.ImmobilizationCommandConfiguration, false),
                [CommandType.LigandImmobilizationWash] = new ImmobilizationWashCommandDefinition(configuration.ImmobilizationCommandConfiguration),
                [CommandType.LigandImmobilizationAimFor] = new ImmobilizationAimForCommandDefinition(configuration.ImmobilizationLigandAimForCommandConfiguration),
                [CommandType.LigandImmobilizationCoupling] = new ImmobilizationLigandCommandDefinition(configuration.ImmobilizationCommandConfiguration, true),

                [CommandType.InjectAndEluteDesorb] = configuration.InjectAndEluteCommandConfiguration != null ?
               new InjectAndEluteCommandDefinition(configuration.InjectAndEluteCommandConfiguration)
                : injectAndEluteDefinition

            });

            return definer;
        }
    }
}
