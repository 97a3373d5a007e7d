/*
 * Defines the parameters of an inject command that spans three rows: sample, sample wash and
 * cycles. DefineParameters gets one row builder per row from the command builder and registers
 * positions, per-channel values and per-cycle values on them. It keeps the tokens returned for the
 * parameters it later ties together in cross validations and in the display order. Value ranges
 * come from the configuration given to the constructor.
 */
using System;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.CrossValidators;
using static Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.MbValidators;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources;
using static Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources.VariableSources;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsBusiness.CommandDefinitions
{
    public sealed class AbaCommandDefinition : ICommandParameterDefiner
    {
        /// <summary>
        /// Null is rejected here, so DefineParameters can read Configuration without checks.
        /// </summary>
        public AbaCommandDefinition(IAbaCommandConfiguration configuration)
        {
            Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        public IAbaCommandConfiguration Configuration { get; }

        public void DefineParameters(ICommandParameterBuilder commandBuilder)
        {
            // Each ForInject call returns the builder for one row, and parameters registered on
            // that builder belong to that row.
            var sampleRowBuilder = commandBuilder.ForInject(
                new InjectRowIdentifier(PositionRowType.Sample));
            var sampleWashRowBuilder = commandBuilder.ForInject(
                new InjectRowIdentifier(PositionRowType.SampleWash));
            var cyclesRowBuilder = commandBuilder.ForInject(
                new InjectRowIdentifier(PositionRowType.Cycles));
            // The predicate always returns true, so the analyte position is defined for every
            // channel; the flanking position below works the same way.
            var analytePositionToken = sampleRowBuilder.PositionWhen(
                (ParameterId)ParameterIds.AnalytePositionB.DisplayName, 
                (ChannelParameterData _) => true);
            var flankingPositionToken = sampleWashRowBuilder.PositionWhen(
                (ParameterId)ParameterIds.FlankingPosition.DisplayName, 
                (ChannelParameterData _) => true);
            // This position exists only when the command's UsePredipPosition flag is set, and that
            // flag is registered on the sample row further down; its id is the PositionPredip name
            // with " A" appended.
            var predipPositionToken = cyclesRowBuilder.PositionWhen(
                (ParameterId)((string)ParameterIds.PositionPredip + " A"), 
                (ChannelParameterData data) => data.FullCommand.UsePredipPosition);

            // The identity transform keeps the solution-and-control value as entered, after
            // SolutionAndControlValidation accepts it.
            var analyteSolutionToken = sampleRowBuilder.PerChannel(
                ParameterIds.AnalyteSolutionB,
                SolutionWithControl,
                SolutionAndControlValidation,
                ParameterTransform.Identity<SolutionAndControl>());
            var molecularWeightToken = sampleRowBuilder.PerChannel(
                ParameterIds.MolecularWeight,
                MolecularWeight,
                CommonInjectParameters.DefaultMolecularWeightParameterRange);
            var concentrationToken = sampleRowBuilder.PerChannel(
                ParameterIds.Concentration,
                Concentration,
                CommonInjectParameters.DefaultConcentrationParameterRange);
            var contactTimeToken = sampleRowBuilder.PerCycle(
                ParameterIds.ContactTime,
                ContactTimeInjectionRowOnly);
            // The allowed flow rate range comes from Configuration.FlowRate, so it can differ per
            // configuration.
            var flowRateToken = sampleRowBuilder.PerCycle(
                ParameterIds.FlowRate,
                FlowRate,
                Configuration.FlowRate);

            var flankingSolutionToken = sampleWashRowBuilder.PerChannel(
                ParameterIds.FlankingSolution,
                FlankingSolution,
                SolutionValidation,
                ParameterTransform.Identity<Solution>());
            // The pre and post contact times take their ranges from PreInjectionTime and
            // PostInjectionTime.
            var preAnalyteContactTimeToken = sampleWashRowBuilder.PerCycle(
                ParameterIds.PreAnalyteContactTime,
                PreAnalyteContactTime,
                Configuration.PreInjectionTime);
            var postAnalyteContactTimeToken = sampleWashRowBuilder.PerCycle(
                ParameterIds.PostAnalyteContactTime,
                DissociationTime,
                Configuration.PostInjectionTime);

            // These variability flags return no kept token, so they take no part in cross
            // validation or in the order set below.
            sampleWashRowBuilder.PerCycle(ParameterIds.IsFlankingSolutionVariable, IsFlankingSolutionVariable);
            sampleWashRowBuilder.PerCycle(ParameterIds.IsPreAnalyteContactTimeVariable, IsPreAnalyteContactTimeVariable);
            sampleWashRowBuilder.PerCycle(ParameterIds.IsPostAnalyteContactTimeVariable, IsDissociationTimeVariable);

            sampleRowBuilder.PerCycle(ParameterIds.IsSolutionVariable, IsSolutionVariable);
            sampleRowBuilder.PerCycle(ParameterIds.IsContactTimeVariable, IsContactTimeVariable);
            sampleRowBuilder.PerCycle(ParameterIds.IsConcentrationVariable, IsConcentrationVariable);
            sampleRowBuilder.PerCycle(ParameterIds.IsMolecularWeightVariable, IsMolecularWeightVariable);
            sampleRowBuilder.PerCycle(ParameterIds.IsFlowRateVariable, IsFlowRateVariable);

            sampleRowBuilder.PerCycle(ParameterIds.UsePredipPosition, UsePredipPosition);

            // The comment, command name and type name are per-cycle values on the sample row and
            // are also left out of SetOrder.
            sampleRowBuilder.PerCycle(ParameterIds.Comment, Comment);
            sampleRowBuilder.PerCycle(ParameterIds.CommandName, CommandName);
            sampleRowBuilder.PerCycle(ParameterIds.CommandTypeName, CommandTypeName);

            // Flow rate and contact time are checked as a pair against the AnalyteVolume range, so
            // each one may be within its own range while the pair is still rejected.
            commandBuilder.CrossValidate(flowRateToken, contactTimeToken,
                FlowRateAndContactTimeValidator.FromRange(Configuration.AnalyteVolume));
            // Contact time, both flanking contact times and flow rate are validated together
            // against the TotalVolume range.
            commandBuilder.CrossValidate(
                contactTimeToken,
                preAnalyteContactTimeToken,
                postAnalyteContactTimeToken,
                flowRateToken,
                AbaTotalVolumeValidator.FromRange(Configuration.TotalVolume));
            // Groups the analyte parameters first and the flanking ones next, then the predip
            // position and flow rate last; only tokens listed here are given a place in this
            // order.
            commandBuilder.SetOrder(
                analytePositionToken,
                analyteSolutionToken,
                molecularWeightToken,
                concentrationToken,
                contactTimeToken,
                flankingPositionToken,
                flankingSolutionToken,
                preAnalyteContactTimeToken,
                postAnalyteContactTimeToken,
                predipPositionToken,
                flowRateToken);
        }
    }
}
