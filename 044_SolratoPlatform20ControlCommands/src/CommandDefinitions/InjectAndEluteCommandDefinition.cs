/*
 * Defines the parameters of an inject-and-elute command. It gets one inject-row builder from the
 * command builder for each row type (sample vial, elution tube, deposition tube, wash vial and
 * recovery vial). It then registers positions, solutions and per-cycle values on each of them. The
 * injected configuration can supply a flow rate, a deposition volume and an incubation time, and
 * always supplies the injection volume. The handles returned for flow rate and contact time are
 * kept so they can be cross-validated once every row is set up.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
using VariableSources = Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources.VariableSources;
using static Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.CommonInjectParameters;
using static Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterIds;
using static Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterTransform;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.CrossValidators;
using static Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.MbValidators;

namespace Solrato.Platform20.Control.CommandsBusiness.CommandDefinitions
{
    public sealed class InjectAndEluteCommandDefinition : ICommandParameterDefiner
    {
        public InjectAndEluteCommandDefinition(IInjectAndEluteCommandConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IInjectAndEluteCommandConfiguration Configuration { get; }

        public void DefineParameters(ICommandParameterBuilder commandBuilder)
        {
            // The sample-vial row holds the analyte and most per-cycle values, including
            // repetitions, flags, comment and command names.
            var injectBuilder = commandBuilder.ForInject(new InjectRowIdentifier(Platform20.Common.Positioning.PositionRowType.SampleVial));
            injectBuilder.PositionWhen(Position, _ => true);
            injectBuilder.AnalyteSolutionWithControl();
            // With no configured flow rate, the two-argument overload is used; otherwise the
            // configured value is passed as a third argument.
            var injectFlowRate = Configuration.InjectionFlowRate == null
                ? injectBuilder.PerCycle(FlowRate, VariableSources.FlowRate)
                : injectBuilder.PerCycle(FlowRate, VariableSources.FlowRate, Configuration.InjectionFlowRate);
            // Kept, like injectFlowRate, so both handles can be passed to CrossValidate at the
            // end.
            var contactTime = injectBuilder.PerCycle(ContactTime, VariableSources.ContactTime);


            var elutionBuilder = commandBuilder.ForInject(new InjectRowIdentifier(Platform20.Common.Positioning.PositionRowType.ElutionTube));
            var depositionBuilder = commandBuilder.ForInject(new InjectRowIdentifier(Platform20.Common.Positioning.PositionRowType.DepositionTube));
            var washBuilder = commandBuilder.ForInject(new InjectRowIdentifier(Platform20.Common.Positioning.PositionRowType.IaeWashVial));
            // The recovery row only gets a position; no solution or per-cycle value is registered
            // on it.
            var recoveryBuilder = commandBuilder.ForInject(new InjectRowIdentifier(Platform20.Common.Positioning.PositionRowType.RecoveryVial));

            washBuilder.PositionWhen(WashPositionIae, _ => true);
            elutionBuilder.PositionWhen(ElutionPosition, _ => true);
            depositionBuilder.PositionWhen(DepositionPosition, _ => true);
            recoveryBuilder.PositionWhen(RecoveryPosition, _ => true);

            // Each solution is registered per channel with SolutionValidation and the
            // Identity<Solution>() transform, while its Is...Variable flag below is registered per
            // cycle.
            washBuilder.PerChannel(WashSolutionIae, VariableSources.WashSolutionIae, SolutionValidation, Identity<Solution>());
            elutionBuilder.PerChannel(ElutionSolution, VariableSources.ElutionSolution, SolutionValidation, Identity<Solution>());
            depositionBuilder.PerChannel(DepositionSolution, VariableSources.DepositionSolution, SolutionValidation, Identity<Solution>());

            // Each flag goes on the same row builder as the value it pairs with, for example
            // IsElutionSolutionVariable on the elution row.
            washBuilder.PerCycle(IsWashSolutionIaeVariable, VariableSources.IsWashSolutionIaeVariable);
            elutionBuilder.PerCycle(IsElutionSolutionVariable, VariableSources.IsElutionSolutionVariable);
            depositionBuilder.PerCycle(IsDepositionSolutionVariable, VariableSources.IsDepositionSolutionVariable);
            // This uses the same null check as the flow rate, choosing between the overload with a
            // configured value and the one without.
            if (Configuration.DepositionSolutionVolume != null)
                depositionBuilder.PerCycle(DepositionVolume, VariableSources.DepositionVolume, Configuration.DepositionSolutionVolume);
            else
                depositionBuilder.PerCycle(DepositionVolume, VariableSources.DepositionVolume);
            depositionBuilder.PerCycle(IsDepositionVolumeVariable, VariableSources.IsDepositionVolumeVariable);
            if (Configuration.IncubationTime != null)
                elutionBuilder.PerCycle(IncubationTime, VariableSources.IncubationTime, Configuration.IncubationTime);
            else
                elutionBuilder.PerCycle(IncubationTime, VariableSources.IncubationTime);
            elutionBuilder.PerCycle(IsIncubationTimeVariable, VariableSources.IsIncubationTimeVariable);

            // The sample-vial row holds the flags for concentration, contact time, flow rate,
            // molecular weight and solution, even when the value itself is registered elsewhere.
            injectBuilder.PerCycle(Repetitions, VariableSources.Repetitions);
            injectBuilder.PerCycle(IsRepetitionsVariable, VariableSources.IsRepetitionsVariable);
            injectBuilder.PerCycle(IsConcentrationVariable, VariableSources.IsConcentrationVariable);
            injectBuilder.PerCycle(IsContactTimeVariable, VariableSources.IsContactTimeVariable);
            injectBuilder.PerCycle(IsFlowRateVariable, VariableSources.IsFlowRateVariable);
            injectBuilder.PerCycle(IsMolecularWeightVariable, VariableSources.IsMolecularWeightVariable);
            injectBuilder.PerCycle(IsSolutionVariable, VariableSources.IsSolutionVariable);
            injectBuilder.PerCycle(Comment, VariableSources.Comment);
            injectBuilder.PerCycle(CommandName, VariableSources.CommandName);
            injectBuilder.PerCycle(CommandTypeName, VariableSources.CommandTypeName);

            // Molecular weight and concentration use fixed default ranges, not values from the
            // configuration.
            injectBuilder.MolecularWeight(DefaultMolecularWeightParameterRange);
            injectBuilder.Concentration(DefaultConcentrationParameterRange);
            // This is registered on the command builder rather than a row builder. It links the
            // flow-rate and contact-time handles, with the allowed range built from
            // Configuration.InjectionVolume.
            commandBuilder.CrossValidate(injectFlowRate, contactTime, FlowRateAndContactTimeValidator.FromRange(Configuration.InjectionVolume));
        }
    }
}
