/*
 * Defines the parameters of a command that works on three inject rows. The first row, identified
 * by AnalyteSolutionA1, holds the analyte B values and most per-cycle flags. The second row,
 * identified by AnalyteSolutionA2, holds the flanking position, the flanking solution and the pre-
 * and post-analyte contact times. The third row, identified by PrepForInjection, holds the
 * optional predip position. Each value is registered on one of these row builders, either per
 * channel or per cycle, and is tied to a variable source. Flow rate and the contact times are then
 * cross-validated against volume ranges from the configuration, and the display order of the main
 * parameters is fixed last.
 */
using System;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.CrossValidators;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources;

namespace Solrato.Platform20.Control.CommandsBusiness.CommandDefinitions
{
    /// <summary>
    /// Reads its flow-rate range and volume ranges from the configuration given at construction.
    /// </summary>
    public sealed class AbaOneNeedleCommandDefinition : ICommandParameterDefiner
    {
        public AbaOneNeedleCommandDefinition(IAbaOneNeedleCommandConfiguration configuration)
        {
            // A null configuration fails here, so DefineParameters can read Configuration without
            // checking it.
            Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        public IAbaOneNeedleCommandConfiguration Configuration { get; }

        public void DefineParameters(ICommandParameterBuilder commandBuilder)
        {
            // The row identifier decides which inject row receives the parameters registered
            // through the returned builder.
            var firstInjectBuilder = commandBuilder
                .ForInject(new InjectRowIdentifier(PositionRowType.AnalyteSolutionA1));

            var secondInjectBuilder = commandBuilder
                .ForInject(new InjectRowIdentifier(PositionRowType.AnalyteSolutionA2));

            var predipInjectBuilder = commandBuilder
                .ForInject(new InjectRowIdentifier(PositionRowType.PrepForInjection));

            // This predicate returns true for any data, so this position is unconditional, unlike
            // the predip position below.
            var positionB = firstInjectBuilder.PositionWhen(
                ParameterIds.AnalytePositionB.DisplayName,
                data => true);

            var flankingRowPosition = secondInjectBuilder.PositionWhen(
                ParameterIds.FlankingPosition.DisplayName,
                data => true);

            // The name is the string form of PositionPredip with " A" appended. The predicate
            // includes this position only when the full command's UsePredipPosition is true.
            var predipPosition = predipInjectBuilder.PositionWhen(
                (string)ParameterIds.PositionPredip + " A",
                data => data.FullCommand.UsePredipPosition);

            // The identity transform passes the validated SolutionAndControl value through
            // unchanged.
            var analyteSolutionB = firstInjectBuilder.PerChannel(
                ParameterIds.AnalyteSolutionB,
                VariableSources.SolutionWithControl,
                MbValidators.SolutionAndControlValidation,
                ParameterTransform.Identity<SolutionAndControl>());

            // The shared default range bounds the molecular weight for each channel.
            var molecularWeight = firstInjectBuilder.PerChannel(
                ParameterIds.MolecularWeight,
                VariableSources.MolecularWeight,
                CommonInjectParameters.DefaultMolecularWeightParameterRange);

            var concentration = firstInjectBuilder.PerChannel(
                ParameterIds.Concentration,
                VariableSources.Concentration,
                CommonInjectParameters.DefaultConcentrationParameterRange);

            var analyteContactTime = firstInjectBuilder.PerCycle(
                ParameterIds.ContactTime,
                VariableSources.ContactTimeInjectionRowOnly);

            // The flow-rate range comes from the configuration. The returned parameter is kept
            // because all four cross-validations use it.
            var flowRate = firstInjectBuilder.PerCycle(
                ParameterIds.FlowRate,
                VariableSources.FlowRate,
                Configuration.FlowRate);

            // The flanking solution is validated as a plain Solution, with no control part.
            var flankingSolution = secondInjectBuilder.PerChannel(
                ParameterIds.FlankingSolution,
                VariableSources.FlankingSolution,
                MbValidators.SolutionValidation,
                ParameterTransform.Identity<Solution>());

            // The flags from here on are registered without keeping the result, so they take no
            // part in cross-validation or in the order set at the end.
            secondInjectBuilder.PerCycle(
                ParameterIds.IsFlankingSolutionVariable,
                VariableSources.IsFlankingSolutionVariable);

            secondInjectBuilder.PerCycle(
                ParameterIds.IsPreAnalyteContactTimeVariable,
                VariableSources.IsPreAnalyteContactTimeVariable);

            secondInjectBuilder.PerCycle(
                ParameterIds.IsPostAnalyteContactTimeVariable,
                VariableSources.IsDissociationTimeVariable);

            // UsePredipPosition is registered on the second row here and again on the first row
            // below.
            secondInjectBuilder.PerCycle(
                ParameterIds.UsePredipPosition,
                VariableSources.UsePredipPosition);

            firstInjectBuilder.PerCycle(
                ParameterIds.IsSolutionVariable,
                VariableSources.IsSolutionVariable);

            firstInjectBuilder.PerCycle(
                ParameterIds.IsContactTimeVariable,
                VariableSources.IsContactTimeVariable);

            firstInjectBuilder.PerCycle(
                ParameterIds.IsConcentrationVariable,
                VariableSources.IsConcentrationVariable);

            firstInjectBuilder.PerCycle(
                ParameterIds.IsMolecularWeightVariable,
                VariableSources.IsMolecularWeightVariable);

            firstInjectBuilder.PerCycle(
                ParameterIds.IsFlowRateVariable,
                VariableSources.IsFlowRateVariable);

            firstInjectBuilder.PerCycle(
                ParameterIds.UsePredipPosition,
                VariableSources.UsePredipPosition);

            firstInjectBuilder.PerCycle(
                ParameterIds.PreWash,
                VariableSources.PreWash);

            firstInjectBuilder.PerCycle(
                ParameterIds.Comment,
                VariableSources.Comment);

            firstInjectBuilder.PerCycle(
                ParameterIds.CommandName,
                VariableSources.CommandName);

            firstInjectBuilder.PerCycle(
                ParameterIds.CommandTypeName,
                VariableSources.CommandTypeName);

            var preAcontactTime = secondInjectBuilder.PerCycle(
                ParameterIds.PreAnalyteContactTime,
                VariableSources.PreAnalyteContactTime);

            var postAcontactTime = secondInjectBuilder.PerCycle(
                ParameterIds.PostAnalyteContactTime,
                VariableSources.DissociationTime);

            // Volume is flow rate times contact time divided by 60. For example, a flow rate of 30
            // with a contact time of 120 gives 30 * 120 / 60 = 60, which is checked against
            // AnalyteVolumeB. This check uses the validator's default message.
            commandBuilder.CrossValidate(flowRate, analyteContactTime, FlowRateAndContactTimeValidator.FromRange(Configuration.AnalyteVolumeB));
            // Same formula, using the pre-analyte contact time and the AnalyteVolumeA1 range, with
            // a message naming that contact time.
            commandBuilder.CrossValidate(flowRate, preAcontactTime, FlowRateAndContactTimeValidator.FromRange(Configuration.AnalyteVolumeA1, "The flow rate or pre-analyte contact time must be changed because the required injection volume (flow rate * pre-analyte contact time / 60) is"));
            commandBuilder.CrossValidate(flowRate, postAcontactTime, FlowRateAndContactTimeValidator.FromRange(Configuration.AnalyteVolumeA2, "The flow rate or post-analyte contact time must be changed because the required injection volume (flow rate * post-analyte contact time / 60) is"));
            // Checks all three contact times together with the flow rate against a single
            // TotalVolume range.
            commandBuilder.CrossValidate(analyteContactTime, preAcontactTime, postAcontactTime, flowRate, AbaTotalVolumeValidator.FromRange(Configuration.TotalVolume));

            // Only the kept parameters are ordered here. The predip position is placed second to
            // last even though it is defined earlier in the method.
            commandBuilder.SetOrder(
                positionB,
                analyteSolutionB,
                molecularWeight,
                concentration,
                analyteContactTime,
                flankingRowPosition,
                flankingSolution,
                preAcontactTime,
                postAcontactTime,
                predipPosition,
                flowRate);
        }
    }
}
