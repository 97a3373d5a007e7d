/*
 * Declares the parameters of a single-cycle kinetics command to a command parameter builder,
 * taking limits from the injected configuration. Sample-row parameters shared by all injections
 * (solution, molecular weight, times, flags and names) are registered first. Next come a position,
 * a predip position and a concentration for each injection number up to MaxInjections, each active
 * only when the command's ConcentrationsPerCycle reaches that number. The builder then receives
 * the display order: solution, molecular weight, the per-injection tokens, then contact time,
 * dissociation time and flow rate.
 */
using System;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.CrossValidators;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources;
namespace Solrato.Platform20.Control.CommandsBusiness.CommandDefinitions
{
    public sealed class SckCommandDefinition : ICommandParameterDefiner
    {
        /// <summary>
        /// A null configuration throws ArgumentNullException; the injection counts are stored
        /// unchecked, and a MaxInjections of zero or less makes DefineParameters add no
        /// per-injection tokens.
        /// </summary>
        public SckCommandDefinition(ISingleCycleKineticsCommandConfiguration configuration, int minInjections, int maxInjections)
        {
            Configuration = configuration ?? throw new ArgumentNullException("configuration");
            MinInjections = minInjections;
            MaxInjections = maxInjections;
        }

        public ISingleCycleKineticsCommandConfiguration Configuration { get; }

        public int MinInjections { get; }

        public int MaxInjections { get; }

        public void DefineParameters(ICommandParameterBuilder commandBuilder)
        {
            // This row identifier carries no injection number, unlike the numbered sample and
            // predip rows built inside the loop below.
            IInjectParameterBuilder injectParameterBuilder = commandBuilder.ForInject(new InjectRowIdentifier(PositionRowType.Sample));
            IParameterToken<SolutionAndControl, SolutionAndControl> solution = injectParameterBuilder.PerChannel(ParameterIds.Solution, VariableSources.SolutionWithControl, Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.MbValidators.SolutionAndControlValidation, ParameterTransform.Identity<SolutionAndControl>());
            IParameterToken<string, double?> molecularWeight = injectParameterBuilder.MolecularWeight(CommonInjectParameters.DefaultMolecularWeightParameterRange);
            // Flow rate gets Configuration.InjectionFlowRate as its limit, while contact time is
            // registered with no limit argument here; the two are checked together by the
            // cross-validation further down.
            IParameterToken<string, int> flowRate = injectParameterBuilder.PerCycle(ParameterIds.FlowRate, VariableSources.FlowRate, Configuration.InjectionFlowRate);
            IParameterToken<string, int> contactTime = injectParameterBuilder.PerCycle(ParameterIds.ContactTime, VariableSources.ContactTime);
            // Dissociation time is validated twice, and in both places the validator is chosen by
            // the method's DataCollectionRateHz: 1 Hz uses DissociationTimeRange, while 10 and 40
            // Hz share Dissociation10And40HzTimeRange. The first table checks the int read from
            // the source. For example, at 40 Hz a stored value is checked against
            // Dissociation10And40HzTimeRange.
            IParameterToken<string, int> dissociationTime = injectParameterBuilder.PerCycle<string, int>(ParameterIds.DissociationTime, VariableSources.DissociationTime, Validators.SelectorValidatorWithTransform((InjectParameterData data) => data.Method.DataCollectionRateHz, new Func<InjectParameterData, int>(VariableSources.DissociationTime.Get), new global::System.Collections.Generic.Dictionary<int, IValidator<int>>
			{
				{
					1,
					global::Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.MbValidators.InRangeInteger(Configuration.DissociationTimeRange)
				},
				{
					10,
					global::Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.MbValidators.InRangeInteger(Configuration.Dissociation10And40HzTimeRange)
				},
				{
					40,
					global::Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.MbValidators.InRangeInteger(Configuration.Dissociation10And40HzTimeRange)
				}
			}), ParameterTransform.WithValidation<global::Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.TransformParameters<InjectParameterData, string>, int>(TwoWayConverter.Chain(InjectTransformParameterConverter<string>.Instance, StringIntegerConverter.CurrentCulture), Validators.SelectorValidatorWithTransform((global::Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.TransformParameters<InjectParameterData, string> data)=>data.Data.Method.DataCollectionRateHz, (global::Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.TransformParameters<InjectParameterData, string> data)=>data.Value, new global::System.Collections.Generic.Dictionary<int, IValidator<string>>
			{
				{
					// This second table checks the entered string, which is converted through the
					// inject transform and parsed as an integer in the current culture. Its keys
					// and ranges match the int-side table, so text and stored value face the same
					// limit for a given rate.
					1,
					global::Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.MbValidators.IntegerRangeParsing(Configuration.DissociationTimeRange)
				},
				{
					10,
					global::Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.MbValidators.IntegerRangeParsing(Configuration.Dissociation10And40HzTimeRange)
				},
				{
					40,
					global::Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.MbValidators.IntegerRangeParsing(Configuration.Dissociation10And40HzTimeRange)
				}
			})));
            // These per-cycle parameters get no range or validator argument.
            // ConcentrationsPerCycle is the value the per-injection conditions in the loop compare
            // against.
            injectParameterBuilder.PerCycle(ParameterIds.ConcentrationsPerCycle, VariableSources.ConcentrationsPerCycle);
            injectParameterBuilder.PerCycle(ParameterIds.IsSolutionVariable, VariableSources.IsSolutionVariable);
            injectParameterBuilder.PerCycle(ParameterIds.IsContactTimeVariable, VariableSources.IsContactTimeVariable);
            injectParameterBuilder.PerCycle(ParameterIds.IsFlowRateVariable, VariableSources.IsFlowRateVariable);
            injectParameterBuilder.PerCycle(ParameterIds.IsDissociationTimeVariable, VariableSources.IsDissociationTimeVariable);
            injectParameterBuilder.PerCycle(ParameterIds.IsMolecularWeightVariable, VariableSources.IsMolecularWeightVariable);
            injectParameterBuilder.PerCycle(ParameterIds.UsePredipPosition, VariableSources.UsePredipPosition);
            injectParameterBuilder.PerCycle(ParameterIds.Comment, VariableSources.Comment);
            injectParameterBuilder.PerCycle(ParameterIds.CommandName, VariableSources.CommandName);
            injectParameterBuilder.PerCycle(ParameterIds.CommandTypeName, VariableSources.CommandTypeName);
            // Flow rate and contact time are validated as a pair against the range built from
            // Configuration.InjectionVolume, not only one at a time.
            commandBuilder.CrossValidate(flowRate, contactTime, FlowRateAndContactTimeValidator.FromRange(Configuration.InjectionVolume));
            global::System.Collections.Generic.List<IParameterToken> list = new global::System.Collections.Generic.List<IParameterToken>();
            // Injection numbers run from 1 to MaxInjections inclusive. For example, MaxInjections
            // = 5 creates 5 sample rows and 5 predip rows, and adds 15 tokens to list.
            for (int i = 1; i <= MaxInjections; i++)
            {
                int i2 = i; // Because i will be incremented within the context of the lambda's below, we use a different (non-captured) variable
                IInjectParameterBuilder injectParameterBuilder2 = commandBuilder.ForInject(new InjectRowIdentifier(PositionRowType.Sample, i));
                IInjectParameterBuilder injectParameterBuilder3 = commandBuilder.ForInject(new InjectRowIdentifier(PositionRowType.Predip, i));
                // Sample position i is active only while ConcentrationsPerCycle >= i2. For
                // example, 3 concentrations with MaxInjections 5 enables positions 1 to 3 and
                // leaves 4 and 5 inactive.
                IParameterToken<InjectPosition, InjectPosition> position = injectParameterBuilder2.PositionWhen(ParameterIds.Position.DisplayName.GetStringWithNumber(i), (ChannelParameterData data) => data.CommandAs<SingleCycleKineticsCommand>().ConcentrationsPerCycle >= i2);
                // The predip position also needs UsePredipPosition on the full command, so with
                // that flag off every predip position stays inactive whatever the concentration
                // count.
                IParameterToken<InjectPosition, InjectPosition> position2 = injectParameterBuilder3.PositionWhen(ParameterIds.PositionPredip.DisplayName.GetStringWithNumber(i), (ChannelParameterData data) => data.FullCommand.UsePredipPosition && data.CommandAs<SingleCycleKineticsCommand>().ConcentrationsPerCycle >= i2);
                // Concentration i uses the same threshold as its position, but passes it as the
                // variable criterion of the concentration source.
                IParameterToken<string, double?> concentration = injectParameterBuilder2.PerChannel(ParameterIds.ConcentrationNumber(i), VariableSources.Concentration.WithDifferentVariableCriterion((ChannelParameterData data) => data.CommandAs<SingleCycleKineticsCommand>().ConcentrationsPerCycle >= i2), CommonInjectParameters.DefaultConcentrationParameterRange);
                list.Add(position);
                list.Add(position2);
                list.Add(concentration);
            }

            // These three per-cycle tokens are placed after the per-injection block, while
            // solution and molecular weight come before it.
            IParameterToken[] second = new IParameterToken[3] { contactTime, dissociationTime, flowRate };
            commandBuilder.SetOrder(new IParameterToken[2] { solution, molecularWeight }.Concat(list).Concat(second).ToArray());
        }
    }
}
