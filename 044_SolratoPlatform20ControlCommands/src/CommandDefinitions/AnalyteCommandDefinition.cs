/*
 * Registers every parameter of an analyte inject command with a command parameter builder, and
 * takes all numeric limits from the injected sample-command configuration. It creates one inject
 * builder per position row type and adds position, per-cycle and per-channel parameters to those
 * builders. Several rules depend on the command's injection type. Flow rate and dissociation time
 * are checked twice: once as integers and once as text while it is converted. Later steps use the
 * returned parameter handles for cross-validation of volumes and for the final parameter order.
 * The flag and metadata parameters are registered but their handles are discarded.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.CrossValidators;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources;

namespace Solrato.Platform20.Control.CommandsBusiness.CommandDefinitions
{
	/// <summary>
	/// Stateless apart from the configuration, so one instance can define parameters for any number
	/// of builders.
	/// </summary>
	public sealed class AnalyteCommandDefinition : ICommandParameterDefiner
	{
		public AnalyteCommandDefinition(ISampleCommandConfiguration configuration)
		{
			// A null configuration fails here, at construction, rather than later inside
			// DefineParameters where every range is read from it.
			Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
		}

		private ISampleCommandConfiguration Configuration { get; }

		/// <summary>
		/// Must register the parameters before the CrossValidate and SetOrder calls, because those
		/// calls take the handles returned by registration.
		/// </summary>
		public void DefineParameters(ICommandParameterBuilder commandBuilder)
		{
			// The mix fraction range is the complement of the mix ratio range, so min and max swap
			// sides: a ratio range of 10 to 70 gives a fraction range of 30 to 90.
			int minMixFractionValue = 100 - Configuration.Mix.MixRatioRange.MaxAsInt;
			int maxMixFractionValue = 100 - Configuration.Mix.MixRatioRange.MinAsInt;

			// Each row type has its own builder, and every parameter belongs to the row type of
			// the builder that created it.
			var injectBuilderTask = commandBuilder.ForInject(PositionRowType.Task);
			var injectBuilderELab = commandBuilder.ForInject(PositionRowType.ELab);
			var injectBuilderSample = commandBuilder.ForInject(PositionRowType.Sample);
			var injectBuilderMix = commandBuilder.ForInject(PositionRowType.Mix);
			var injectBuilderMixPredip = commandBuilder.ForInject(PositionRowType.MixPredip);

			// Each predicate decides per command whether that position appears. The main position
			// always appears, the mix positions only for mix commands, and the predip mix position
			// only when both its flag and IsMix are true.
			var position = injectBuilderTask.PositionWhen(ParameterIds.Position.DisplayName, data => true);
			var mixSolutionPosition = injectBuilderELab.PositionWhen(ParameterIds.PositionMixSolution.DisplayName, data => data.FullCommand.IsMix);
			var mixPosition = injectBuilderSample.PositionWhen(ParameterIds.PositionMix.DisplayName, data => data.FullCommand.IsMix);
			var predip = injectBuilderMix.PositionWhen(ParameterIds.PositionPredip.DisplayName,
				data => data.FullCommand.UsePredipPosition);
			var predipMix = injectBuilderMixPredip.PositionWhen(ParameterIds.PositionPredipMixSolution.DisplayName,
				data => data.FullCommand.UsePredipMixSolutionPosition && data.FullCommand.IsMix);

			// These four parameters come from CommonInjectParameters with its default ranges, so
			// analyte commands share their limits with other inject commands that use the same
			// helpers.
			var molecularWeight = CommonInjectParameters.MolecularWeight(injectBuilderTask, CommonInjectParameters.DefaultMolecularWeightParameterRange);
			var dilution = CommonInjectParameters.Dilution(injectBuilderTask, CommonInjectParameters.DefaultDilutionParameterRange);
			var concentration = CommonInjectParameters.Concentration(injectBuilderTask, CommonInjectParameters.DefaultConcentrationParameterRange);
			var solution = CommonInjectParameters.SolutionWithControl(injectBuilderTask);

            // These are kept without validators because their handles feed the cross-validators
            // below.
            var injectionType = injectBuilderTask.PerCycle(ParameterIds.InjectionType, VariableSources.InjectionType);
            var isMix = injectBuilderTask.PerCycle(ParameterIds.IsMix, VariableSources.IsMix);
			// Chooses the integer range by the command's injection type, read through
			// CommandAs<AnalyteCommand>. The dictionary covers the three types CleanScreen,
			// HighPerformance and LowSampleConsumption.
			var flowRateValidator = Validators.SelectorValidatorWithTransform(
				(InjectParameterData data) => data.CommandAs<AnalyteCommand>().InjectionType,
				VariableSources.FlowRate.Get,
				new Dictionary<InjectionType, IValidator<int>>
				{
					[InjectionType.CleanScreen] = MbValidators.InRangeInteger(Configuration.FlowRateRangeCleanScreen),
					[InjectionType.HighPerformance] = MbValidators.InRangeInteger(Configuration.FlowRateRangeHighPerformance),
					[InjectionType.LowSampleConsumption] = MbValidators.InRangeInteger(Configuration.FlowRateRangeLowConsumption),
				});
			// Text-side counterpart of the validator above, with the same per-type ranges. It
			// parses the entered string, so range errors show up during conversion as well as on
			// the stored integer.
			var flowRateInvalidationValidator = Validators.SelectorValidatorWithTransform(
				(TransformParameters<InjectParameterData, string> data) => data.Data.CommandAs<AnalyteCommand>().InjectionType,
				(TransformParameters<InjectParameterData, string> data) => data.Value,
				new Dictionary<InjectionType, IValidator<string>>
				{
					[InjectionType.CleanScreen] = MbValidators.IntegerRangeParsing(Configuration.FlowRateRangeCleanScreen),
					[InjectionType.HighPerformance] = MbValidators.IntegerRangeParsing(Configuration.FlowRateRangeHighPerformance),
					[InjectionType.LowSampleConsumption] = MbValidators.IntegerRangeParsing(Configuration.FlowRateRangeLowConsumption),
				});
			// The two-way chain first unwraps the transform parameters to their string and then
			// converts that string to an integer using the current culture. The transform
			// validator runs on the text and flowRateValidator on the resulting value.
			var flowRate = injectBuilderTask.PerCycle(ParameterIds.FlowRate,
				VariableSources.FlowRate,
				flowRateValidator,
				ParameterTransform.WithValidation(TwoWayConverter.Chain(
					InjectTransformParameterConverter<string>.Instance,
					StringIntegerConverter.CurrentCulture),
					flowRateInvalidationValidator));
			// Contact time has no per-type range: the integer check is LimitCheck.OrMoreExclusive
			// against 0, and the text check parses any integer from 0 to int.MaxValue.
			var contactTime = injectBuilderTask.PerCycle(ParameterIds.ContactTime, VariableSources.ContactTime,
				Validators.Limit<int>(LimitCheck.OrMoreExclusive, 0),
				new ParameterTransformWithValidation<string, int>(
					StringIntegerConverter.CurrentCulture,
					Validators.IntegerRangeParsing(0, int.MaxValue)));

			// The key pairs the injection type with the method's data collection rate. For
			// example, HighPerformance at 10 Hz selects DissTimeRangeHighPerformance10And40Hz, and
			// at 1 Hz selects DissTimeRangeHighPerformance. Rates of 10 and 40 Hz share one range
			// per type, and only 1, 10 and 40 have entries.
			var dissociationTimeAnalyteInjectionTypeValidator = Validators.SelectorValidatorWithTransform(
				(InjectParameterData data) => new AnalyteInjectionType(data.CommandAs<AnalyteCommand>().InjectionType, data.Method.DataCollectionRateHz),
				VariableSources.DissociationTime.Get,
				new Dictionary<AnalyteInjectionType, IValidator<int>>
				{
					[new AnalyteInjectionType(InjectionType.CleanScreen, 1)] =
						MbValidators.InRangeInteger(Configuration.DissTimeRangeCleanScreen),
					[new AnalyteInjectionType(InjectionType.CleanScreen, 10)] =
						MbValidators.InRangeInteger(Configuration.DissTimeRangeCleanScreen10And40Hz),
					[new AnalyteInjectionType(InjectionType.CleanScreen, 40)] =
						MbValidators.InRangeInteger(Configuration.DissTimeRangeCleanScreen10And40Hz),

					[new AnalyteInjectionType(InjectionType.LowSampleConsumption, 1)] =
						MbValidators.InRangeInteger(Configuration.DissTimeRangeLowConsumption),
					[new AnalyteInjectionType(InjectionType.LowSampleConsumption, 10)] =
						MbValidators.InRangeInteger(Configuration.DissTimeRangeLowConsumption10And40Hz),
					[new AnalyteInjectionType(InjectionType.LowSampleConsumption, 40)] =
						MbValidators.InRangeInteger(Configuration.DissTimeRangeLowConsumption10And40Hz),

					[new AnalyteInjectionType(InjectionType.HighPerformance, 1)] =
						MbValidators.InRangeInteger(Configuration.DissTimeRangeHighPerformance),
					[new AnalyteInjectionType(InjectionType.HighPerformance, 10)] =
						MbValidators.InRangeInteger(Configuration.DissTimeRangeHighPerformance10And40Hz),
					[new AnalyteInjectionType(InjectionType.HighPerformance, 40)] =
						MbValidators.InRangeInteger(Configuration.DissTimeRangeHighPerformance10And40Hz),
				});
			// Must list the same keys and ranges as the integer validator above so that typed text
			// and stored values follow the same limits. A change to one dictionary needs the same
			// change in the other.
			var dissociationTimeAnalyteInjectionTransformTypeValidator = Validators.SelectorValidatorWithTransform(
				(TransformParameters<InjectParameterData, string> data) =>
					new AnalyteInjectionType(data.Data.CommandAs<AnalyteCommand>().InjectionType, data.Data.Method.DataCollectionRateHz),
				(TransformParameters<InjectParameterData, string> data) => data.Value,
				new Dictionary<AnalyteInjectionType, IValidator<string>>
				{
					[new AnalyteInjectionType(InjectionType.CleanScreen, 1)] =
						MbValidators.IntegerRangeParsing(Configuration.DissTimeRangeCleanScreen),
					[new AnalyteInjectionType(InjectionType.CleanScreen, 10)] =
						MbValidators.IntegerRangeParsing(Configuration.DissTimeRangeCleanScreen10And40Hz),
					[new AnalyteInjectionType(InjectionType.CleanScreen, 40)] =
						MbValidators.IntegerRangeParsing(Configuration.DissTimeRangeCleanScreen10And40Hz),

					[new AnalyteInjectionType(InjectionType.LowSampleConsumption, 1)] =
						MbValidators.IntegerRangeParsing(Configuration.DissTimeRangeLowConsumption),
					[new AnalyteInjectionType(InjectionType.LowSampleConsumption, 10)] =
						MbValidators.IntegerRangeParsing(Configuration.DissTimeRangeLowConsumption10And40Hz),
					[new AnalyteInjectionType(InjectionType.LowSampleConsumption, 40)] =
						MbValidators.IntegerRangeParsing(Configuration.DissTimeRangeLowConsumption10And40Hz),

					[new AnalyteInjectionType(InjectionType.HighPerformance, 1)] =
						MbValidators.IntegerRangeParsing(Configuration.DissTimeRangeHighPerformance),
					[new AnalyteInjectionType(InjectionType.HighPerformance, 10)] =
						MbValidators.IntegerRangeParsing(Configuration.DissTimeRangeHighPerformance10And40Hz),
					[new AnalyteInjectionType(InjectionType.HighPerformance, 40)] =
						MbValidators.IntegerRangeParsing(Configuration.DissTimeRangeHighPerformance10And40Hz),
				});
			// Built like flowRate, but uses the rate-aware validators so the allowed dissociation
			// time depends on both the injection type and the data collection rate.
			var dissociationTime = injectBuilderTask.PerCycle(ParameterIds.DissociationTime,
				VariableSources.DissociationTime,
				dissociationTimeAnalyteInjectionTypeValidator,
				new ParameterTransformWithValidation<TransformParameters<InjectParameterData, string>, int>(
					TwoWayConverter.Chain(
						InjectTransformParameterConverter<string>.Instance,
						StringIntegerConverter.CurrentCulture),
					dissociationTimeAnalyteInjectionTransformTypeValidator));

			// Uses the complemented range computed at the top of the method.
			var mixFraction = injectBuilderTask.PerCycle(ParameterIds.MixFraction, VariableSources.MixFraction,
				new ParameterRange(minMixFractionValue, maxMixFractionValue));
			// Registered per channel on the ELab row, unlike the per-cycle task values. The
			// identity transform passes the Solution through unchanged, and SolutionValidation
			// checks it.
			var mixSolution = injectBuilderELab.PerChannel(ParameterIds.MixSolution, VariableSources.MixSolution,
				MbValidators.SolutionValidation, ParameterTransform.Identity<Solution>());
			
			var stabilizationPeriod = injectBuilderTask.PerCycle(ParameterIds.StabilizationPeriod,
				VariableSources.StabilizationPeriod, CommonInjectParameters.DefaultStabilizationPeriodParameterRange);

			// These flags are registered only so their values are available. Their handles are
			// discarded because no cross-validation or ordering refers to them.
			_ = injectBuilderTask.PerCycle(ParameterIds.IsConcentrationVariable, VariableSources.IsConcentrationVariable);
			_ = injectBuilderTask.PerCycle(ParameterIds.IsContactTimeVariable, VariableSources.IsContactTimeVariable);
			_ = injectBuilderTask.PerCycle(ParameterIds.IsFlowRateVariable, VariableSources.IsFlowRateVariable);
			_ = injectBuilderTask.PerCycle(ParameterIds.IsMolecularWeightVariable, VariableSources.IsMolecularWeightVariable);
			_ = injectBuilderTask.PerCycle(ParameterIds.IsSolutionVariable, VariableSources.IsSolutionVariable);
			_ = injectBuilderTask.PerCycle(ParameterIds.IsDilutionFactorVariable, VariableSources.IsDilutionFactorVariable);
			_ = injectBuilderTask.PerCycle(ParameterIds.IsDissociationTimeVariable, VariableSources.IsDissociationTimeVariable);
			_ = injectBuilderTask.PerCycle(ParameterIds.IsMixSolutionVariable, VariableSources.IsMixSolutionVariable);
			_ = injectBuilderTask.PerCycle(ParameterIds.IsMixFractionVariable, VariableSources.IsMixFractionVariable);
			_ = injectBuilderTask.PerCycle(ParameterIds.UseStabilizationPeriod, VariableSources.UseStabilizationPeriod);
			_ = injectBuilderTask.PerCycle(ParameterIds.UsePredipMixSolutionPosition,
				VariableSources.UsePredipMixSolutionPosition);
			// IsPredipEnabled and IsMixEnabled (below) both come from IsNotCleanScreen, so the two
			// switch together with the injection type.
			_ = injectBuilderTask.PerCycle(ParameterIds.IsPredipEnabled, VariableSources.IsNotCleanScreen);
			_ = injectBuilderTask.PerCycle(ParameterIds.UsePredipPosition, VariableSources.UsePredipPosition);
			_ = injectBuilderTask.PerCycle(ParameterIds.IsMixEnabled, VariableSources.IsNotCleanScreen);

			// Descriptive values for the command, carried with the other per-cycle parameters but
			// never validated here.
			_ = injectBuilderTask.PerCycle(ParameterIds.Comment, VariableSources.Comment);
			_ = injectBuilderTask.PerCycle(ParameterIds.CommandName, VariableSources.CommandName);
			_ = injectBuilderTask.PerCycle(ParameterIds.CommandTypeName, VariableSources.CommandTypeName);

			// Checks flow rate and contact time together against the volume range of the current
			// injection type, using one FlowRateAndContactTimeValidator per type.
			commandBuilder.CrossValidate(injectionType, flowRate, contactTime, Validators.Selector<InjectionType, int, int>(
				new Dictionary<InjectionType, IValidator<int, int>>
				{
					[InjectionType.CleanScreen] =
						FlowRateAndContactTimeValidator.FromRange(Configuration.VolumeRangeCleanScreen),
					[InjectionType.HighPerformance] =
						FlowRateAndContactTimeValidator.FromRange(Configuration.VolumeRangeHighPerformance),
					[InjectionType.LowSampleConsumption] =
						FlowRateAndContactTimeValidator.FromRange(Configuration.VolumeRangeLowConsumption),
				}));
			// AddConditionArgument passes isMix as the condition for each type's
			// MixVolumeCrossValidator. That validator gets the type-specific configuration and the
			// shared mix volume range.
			commandBuilder.CrossValidate(injectionType, isMix, flowRate, contactTime,
				Validators.Selector<InjectionType, bool, int, int>(
					new Dictionary<InjectionType, IValidator<bool, int, int>>
					{
						[InjectionType.CleanScreen] =
							Validators.AddConditionArgument<int, int>(
								new MixVolumeCrossValidator(Configuration.CleanScreen, Configuration.Mix.VolumeRange)),
						[InjectionType.HighPerformance] = Validators.AddConditionArgument<int, int>(
							new MixVolumeCrossValidator(Configuration.HighPerformance, Configuration.Mix.VolumeRange)),
						[InjectionType.LowSampleConsumption] =
							Validators.AddConditionArgument<int, int>(new MixVolumeCrossValidator(
								Configuration.LowSampleConsumption, Configuration.Mix.VolumeRange)),
					}));

			// Sets the order for the listed handles only. Parameters whose handles were discarded
			// above are not part of this order.
			commandBuilder.SetOrder(
				position,
				solution,
				molecularWeight,
				concentration,
				dilution,
				contactTime,
				dissociationTime,
				flowRate,
				mixSolutionPosition,
				mixPosition,
				mixSolution,
				mixFraction,
				predip,
				predipMix);
		}
	}
}
