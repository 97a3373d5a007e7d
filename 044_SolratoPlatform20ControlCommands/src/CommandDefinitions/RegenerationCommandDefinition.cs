/*
 * Declares the parameters of a regeneration command on two inject rows, the common row and the
 * flush-port row, in one DefineParameters call. Two configurations supply the numeric ranges. One
 * applies when the high-viscosity flag is set and the other applies otherwise, for both the
 * flow-rate bounds and the flow-rate/contact-time cross-check against injection volume. Per-cycle
 * values are read from variable sources, three of them are linked to their "is variable" flags,
 * and a display order is set for five tokens.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.CrossValidators;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsBusiness.CommandDefinitions
{
    /// <summary>
    /// <see cref="ICommandParameterDefiner"/> for <see cref="RegenerationCommand"/>.
    /// </summary>
    public sealed class RegenerationCommandDefinition : ICommandParameterDefiner
    {
        /// <summary>
        /// Both configurations are required; a null for either throws ArgumentNullException before
        /// any parameter can be defined.
        /// </summary>
        public RegenerationCommandDefinition(
            IRegenerationCommandConfiguration configuration,
            IRegenerationCommandConfiguration highViscosity)
        {
            Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            HighViscosity = highViscosity ?? throw new ArgumentNullException(nameof(highViscosity));
        }

        public IRegenerationCommandConfiguration Configuration { get; }
        /// <summary>
        /// Used for every range check whose selector is true, that is, whenever the command or
        /// cycle is marked high viscosity.
        /// </summary>
        public IRegenerationCommandConfiguration HighViscosity { get; }

        public void DefineParameters(ICommandParameterBuilder commandBuilder)
        {
            // The flush-port builder below carries only the predip position, and every other
            // parameter hangs off this common-row builder.
            var injectionParameterBuilder = commandBuilder.ForInject(new InjectRowIdentifier(PositionRowType.Common));
            var injectionPredipParameterBuilder = commandBuilder.ForInject(new InjectRowIdentifier(PositionRowType.FlushPort));

            // The predicate always returns true, so the position is defined unconditionally,
            // unlike the predip position, which exists only while the full command's
            // UsePredipPosition is true.
            var positionParameter = injectionParameterBuilder.PositionWhen(ParameterIds.Position, data => true);
            var predipPositionParameterToken = injectionPredipParameterBuilder.PositionWhen(ParameterIds.PositionPredip, data => data.FullCommand.UsePredipPosition);
            var solutionAndControlParameterToken = CommonInjectParameters.SolutionWithControl(injectionParameterBuilder);

            // The token is kept because it selects the injection-volume range in the
            // cross-validation further down.
            var perCycleHighViscosity = injectionParameterBuilder.PerCycle<bool>(ParameterIds.HighViscousity, VariableSources.HighViscousity);
            // Validates the integer flow rate, choosing the range by the command's
            // IsHighViscosity. For example, true checks against HighViscosity.InjectionFlowRate.
            // Both boolean keys are present, and Fail is the behavior declared for a selector
            // value that has no validator.
            var flowRateValidator = Validators.SelectorValidatorWithTransform<InjectParameterData, bool, int>(
                data => data.CommandAs<RegenerationCommand>().IsHighViscosity,
                VariableSources.FlowRate.Get,
                new Dictionary<bool, IValidator<int>>
                {
                    {true, MbValidators.InRangeInteger(HighViscosity.InjectionFlowRate)},
                    {false, MbValidators.InRangeInteger(Configuration.InjectionFlowRate)}
                },
                ValidatorMissingBehavior.Fail);
            // Same range choice as the integer validator, but applied to the raw text, so a value
            // is checked while it is parsed from its string form.
            var flowRateTextValidator = Validators.SelectorValidatorWithTransform<TransformParameters<InjectParameterData, string>, bool, string>(
                data => data.Data.CommandAs<RegenerationCommand>().IsHighViscosity,
                data => data.Value,
                new Dictionary<bool, IValidator<string>>
                {
                    {true, MbValidators.IntegerRangeParsing(HighViscosity.InjectionFlowRate)},
                    {false, MbValidators.IntegerRangeParsing(Configuration.InjectionFlowRate)}
                },
                ValidatorMissingBehavior.Fail);

            // The source holds a string and the parameter exposes an int. The chain unwraps the
            // transform parameters to the string value and then parses it with the current
            // culture, with the text validator applied on the way.
            var flowRate = injectionParameterBuilder.PerCycle<string, int>(ParameterIds.FlowRate, VariableSources.FlowRate,
                flowRateValidator,
                ParameterTransform.WithValidation<TransformParameters<InjectParameterData, string>, int>(
                    TwoWayConverter.Chain<TransformParameters<InjectParameterData, string>, string, int>(
                        InjectTransformParameterConverter<string>.Instance,
                        StringIntegerConverter.CurrentCulture),
                    flowRateTextValidator));
            var contactTimeParameter = injectionParameterBuilder.PerCycle(ParameterIds.ContactTime, VariableSources.ContactTime);
            var isContactTimeVariableParameter = injectionParameterBuilder.PerCycle<bool>(ParameterIds.IsContactTimeVariable, VariableSources.IsContactTimeVariable);
            var isFlowRateVariableParameter = injectionParameterBuilder.PerCycle<bool>(ParameterIds.IsFlowRateVariable, VariableSources.IsFlowRateVariable);
            var isSolutionVariableParameter = injectionParameterBuilder.PerCycle<bool>(ParameterIds.IsSolutionVariable, VariableSources.IsSolutionVariable);
            // The tokens of these four parameters are not kept, so they are neither linked,
            // cross-validated nor included in the ordering below.
            injectionParameterBuilder.PerCycle<bool>(ParameterIds.UsePredipPosition, VariableSources.UsePredipPosition);
            injectionParameterBuilder.PerCycle<string>(ParameterIds.Comment, VariableSources.Comment);
            injectionParameterBuilder.PerCycle<string>(ParameterIds.CommandName, VariableSources.CommandName);
            injectionParameterBuilder.PerCycle<string>(ParameterIds.CommandTypeName, VariableSources.CommandTypeName);

            // Each link pairs an "is variable" flag with the value parameter it describes.
            commandBuilder.Link(isContactTimeVariableParameter, contactTimeParameter);
            commandBuilder.Link(isFlowRateVariableParameter, flowRate);
            commandBuilder.Link(isSolutionVariableParameter, solutionAndControlParameterToken);
            // Checks flow rate and contact time together against an injection-volume range. Here
            // the range is chosen by the per-cycle high-viscosity parameter, not by the command's
            // IsHighViscosity as in the flow-rate validators.
            commandBuilder.CrossValidate(perCycleHighViscosity, flowRate, contactTimeParameter,
                Validators.Selector<bool, int, int>(
                    new Dictionary<bool, IValidator<int, int>>
                    {
                        {true, FlowRateAndContactTimeValidator.FromRange(HighViscosity.InjectionVolume)}, 
                        {false, FlowRateAndContactTimeValidator.FromRange(Configuration.InjectionVolume)}
                    }));
            // Only these five tokens are placed; the predip position comes last, whether or not
            // its condition currently holds.
            var ordering = new IParameterToken[]
            {
                positionParameter,
                solutionAndControlParameterToken,
                contactTimeParameter,
                flowRate,
                predipPositionParameterToken
            };
            commandBuilder.SetOrder(ordering);
        }
    }
}
