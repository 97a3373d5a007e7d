/*
 * Defines a dual command made of two child commands, ligand then analyte, that share one flow rate
 * and one dissociation time on the parent's column-cleaning inject. The constructor builds
 * dissociation validators keyed by collection rate. DefineParameters registers the shared
 * parameters first, then each child's positions, solution, molecular weight, concentration and
 * contact time. It cross-validates flow rate against each contact time and against the total
 * volume, and finally fixes the parameter order from the collected tokens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.CrossValidators;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters;

namespace Solrato.Platform20.Control.CommandsBusiness.CommandDefinitions
{
    public sealed class DualCommandDefinition : ICommandParameterDefiner
    {
        public DualCommandDefinition(IDualCommandConfiguration configuration)
        {
            // The check has to come first because the dictionaries below read ranges from the
            // configuration immediately.
            Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            // Keys are data collection rates in Hz. A 1 Hz rate uses the DissociationTime range,
            // while 10 and 40 Hz share the 10-and-40-Hz range, and any other rate has no entry.
            DissociationValidation = new Dictionary<int, IValidator<int>>()
            {
                [1] = MbValidators.InRangeInteger(Configuration.DissociationTime),
                [10] = MbValidators.InRangeInteger(Configuration.DissociationTime10And40Hz),
                [40] = MbValidators.InRangeInteger(Configuration.DissociationTime10And40Hz),
            };
            // Uses the same keys and ranges as above, but these validators parse a string first,
            // for values that arrive as text through the transform.
            DissociationTransformValidation = new Dictionary<int, IValidator<string>>()
            {
                [1] = MbValidators.IntegerRangeParsing(Configuration.DissociationTime),
                [10] = MbValidators.IntegerRangeParsing(Configuration.DissociationTime10And40Hz),
                [40] = MbValidators.IntegerRangeParsing(Configuration.DissociationTime10And40Hz),
            };
        }

        public IDualCommandConfiguration Configuration { get; }

        private Dictionary<int, IValidator<int>> DissociationValidation { get; }

        private Dictionary<int, IValidator<string>> DissociationTransformValidation { get; }

        public void DefineParameters(ICommandParameterBuilder commandBuilder)
        {
            var ligand = commandBuilder.ForChildCommand(0);
            var analyte = commandBuilder.ForChildCommand(1);

            var injectRow = commandBuilder.ForInject(new InjectRowIdentifier(PositionRowType.ColumnCleaning));

            // starting with a per cycle definition let us make use of the single source of truth and access
            // the basic parameters from there
            var flowRateToken = injectRow.PerCycle(
                id: ParameterIds.FlowRate,
                source: VariableSources.SharedFlowRate,
                range: Configuration.FlowRate);

            // Picks the validator for the method's collection rate and checks the shared
            // dissociation time. If the rate has no dictionary entry, the value passes and a
            // listener is informed instead of the check failing.
            var dissociationFromCommand = Validators.SelectorValidatorWithTransform(
                (InjectParameterData data) => data.Method.DataCollectionRateHz,
                VariableSources.SharedDissociationTime.Get,
                DissociationValidation,
                ValidatorMissingBehavior.PassAndInformListener);

            // Does the same job on the transform path, where the value is a string wrapped
            // together with its inject data.
            var dissociationFromTransform = Validators.SelectorValidatorWithTransform(
                (TransformParameters<InjectParameterData, string> data) => data.Data.Method.DataCollectionRateHz,
                (TransformParameters<InjectParameterData, string> data) => data.Value,
                DissociationTransformValidation,
                ValidatorMissingBehavior.PassAndInformListener);

            // The transform chains the inject-data-to-string converter with a current-culture
            // string-integer converter and checks the text with the per-rate validator. For
            // example, "120" on a 10 Hz method is checked against the 10-and-40-Hz range.
            var dissociationTimeToken = injectRow.PerCycle(
                id: ParameterIds.DissociationTime,
                source: VariableSources.SharedDissociationTime,
                validator: dissociationFromCommand,
                transform: ParameterTransform.WithValidation(
                        TwoWayConverter.Chain(
                            InjectTransformParameterConverter<string>.Instance, StringIntegerConverter.CurrentCulture),
                        dissociationFromTransform));

            var tokens = new List<IParameterToken>();

            var builders = new[]
            {
                ligand,
                analyte
            };

            // Holds each child's contact-time token. Index 0 is the ligand and index 1 the
            // analyte, and the total-volume check below depends on that order.
            var numberOfChannelsPerCommand = new List<IParameterToken<string, int>>();
            for (int i = 0; i < builders.Length; i++)
            {
                var channelBuilder = builders[i];
                var commandInject = channelBuilder.ForInject(new InjectRowIdentifier(PositionRowType.ColumnCleaning));
                var predipInject = channelBuilder.ForInject(new InjectRowIdentifier(PositionRowType.SolutionAndControl));

                var positionToken = commandInject.PositionWhen(
                    ParameterIds.PositionNumber(i), (channel) => true);

                // This token applies only to channels whose full command has UsePredipPosition
                // set.
                var predipPositionToken = predipInject.PositionWhen(
                    ParameterIds.PredipPositionNumber(i),
                    (channel) => channel.FullCommand.UsePredipPosition);

                var solutionToken = commandInject.SolutionWithControl(
                    ParameterIds.SolutionNumber(i));

                var molecularWeightToken = commandInject.PerChannel(
                    ParameterIds.MolecularWeightNumber(i),
                    VariableSources.MolecularWeight,
                    CommonInjectParameters.DefaultMolecularWeightParameterRange);

                var concentrationToken = commandInject.PerChannel(
                    ParameterIds.ConcentrationLetter(i),
                    VariableSources.Concentration,
                    CommonInjectParameters.DefaultConcentrationParameterRange);

                // Only the ligand contact time (i == 0) gets a range here, the pre-injection time.
                // The analyte contact time is registered without a range.
                var timeToken = (i == 0)
                    ? commandInject.PerCycle(
                        ParameterIds.ContactTimeNumber(i),
                        VariableSources.ContactTime,
                        Configuration.PreInjectionTime)
                    : commandInject.PerCycle(
                        id: ParameterIds.ContactTimeNumber(i),
                        source: VariableSources.ContactTime);

                numberOfChannelsPerCommand.Add(timeToken);

                // variable parameters

                commandInject.PerCycle(ParameterIds.IsSolutionVariableNumber(i), VariableSources.IsSolutionVariable);
                commandInject.PerCycle(ParameterIds.IsContactTimeVariableNumber(i), VariableSources.IsContactTimeVariable);
                commandInject.PerCycle(ParameterIds.IsConcentrationVariableNumber(i), VariableSources.IsConcentrationVariable);
                commandInject.PerCycle(ParameterIds.IsMolecularWeightNumber(i), VariableSources.IsMolecularWeightVariable);
                // This id has no per-child index, so the same id is registered on both children's
                // injects.
                commandInject.PerCycle(ParameterIds.UsePredipPosition, VariableSources.UsePredipPosition);

                // Checks the shared flow rate against this child's contact time. The ligand uses
                // the pre-injection volume range and the analyte uses the analyte volume range.
                commandBuilder.CrossValidate(
                    flowRateToken,
                    timeToken,
                    FlowRateAndContactTimeValidator.FromRange(
                        i == 0 ? Configuration.PreInjectionVolume : Configuration.AnalyteVolume));

                tokens.Add(positionToken);
                tokens.Add(solutionToken);
                tokens.Add(molecularWeightToken);
                tokens.Add(concentrationToken);
                tokens.Add(timeToken);
                tokens.Add(predipPositionToken);
            }

            injectRow.PerCycle(ParameterIds.IsFlowRateVariable, VariableSources.IsFlowRateVariable);
            injectRow.PerCycle(ParameterIds.IsDissociationTimeVariable, VariableSources.IsDissociationTimeVariable);
            injectRow.PerCycle(ParameterIds.PreWash, VariableSources.PreWash);
            injectRow.PerCycle(ParameterIds.Comment, VariableSources.Comment);
            injectRow.PerCycle(ParameterIds.CommandName, VariableSources.CommandName);
            injectRow.PerCycle(ParameterIds.CommandTypeName, VariableSources.CommandTypeName);

            tokens.Add(dissociationTimeToken);
            tokens.Add(flowRateToken);

            // Checks both contact times together with the shared flow rate against the current
            // minimum and maximum of the configured total volume.
            commandBuilder.CrossValidate(
                numberOfChannelsPerCommand[0],
                numberOfChannelsPerCommand[1],
                flowRateToken,
                new DualTotalVolumeValidator(
                    Configuration.TotalVolume.CurrentMinConfigurationValue,
                    Configuration.TotalVolume.CurrentMaxConfigurationValue));

            // The order is each child's position, solution, molecular weight, concentration,
            // contact time and predip position, ligand first, followed by dissociation time and
            // then flow rate. The variability flags and the descriptive parameters are left out of
            // this list.
            commandBuilder.SetOrder(
                tokens
                    .ToArray());
        }
    }
}
