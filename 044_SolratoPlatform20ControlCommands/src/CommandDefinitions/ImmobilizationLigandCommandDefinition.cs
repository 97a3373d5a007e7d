/*
 * Declares the parameters of a ligand immobilization command on a command parameter builder. The
 * ligand inject carries the solution, flow rate, contact time and descriptive fields. Mix-solution
 * and diluent positions are requested only when the command is a mix. The mix fraction range is
 * derived from the configured mix ratio range, and flow rate and contact time are cross-validated
 * against the ligand volume range. When built with a surface wash, a second group of ligand-row
 * parameters is declared on child command 0, each linked to the use-surface-wash flag.
 */
using System;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.CrossValidators;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources;

using MbValidators = Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.MbValidators;


namespace Solrato.Platform20.Control.CommandsBusiness.CommandDefinitions
{
	public sealed class ImmobilizationLigandCommandDefinition : ICommandParameterDefiner
	{
		/// <summary>
		/// The configuration must not be null. The hasSurfaceWash flag decides whether
		/// DefineParameters also declares the child-command wash parameters.
		/// </summary>
		public ImmobilizationLigandCommandDefinition(IImmobilizationCommandConfiguration configuration, bool hasSurfaceWash)
		{
			Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
			HasSurfaceWash = hasSurfaceWash;
		}

		private IImmobilizationCommandConfiguration Configuration { get; }

		public bool HasSurfaceWash { get; }

		public void DefineParameters(ICommandParameterBuilder commandBuilder)
		{
			var configuration = Configuration;

			var ligandInject = commandBuilder.ForInject(PositionRowType.Ligand);
			var mixInject = commandBuilder.ForInject(PositionRowType.MixSolution);
			var diluentInject = commandBuilder.ForInject(PositionRowType.Diluent);

			// The condition always returns true, so the ligand position is requested for every
			// command. The diluent and mix-solution positions below are requested only when
			// FullCommand.IsMix is set.
			ligandInject.PositionWhen(ParameterIds.Position, data => true);
			diluentInject.PositionWhen(ParameterIds.PositionMix, data => data.FullCommand.IsMix);
			mixInject.PositionWhen(ParameterIds.PositionMixSolution, data => data.FullCommand.IsMix);

			CommonInjectParameters.Solution(ligandInject);

			var flowRate = ligandInject.PerCycle(ParameterIds.FlowRate, VariableSources.FlowRate, configuration.FlowRateRangeLigand);
			// Contact time is checked against a limit of 0. Its text is parsed with the current
			// culture into an integer between 0 and int.MaxValue.
			var contactTime = ligandInject.PerCycle(ParameterIds.ContactTime, VariableSources.ContactTime, Validators.Limit(LimitCheck.Equal, 0), new ParameterTransformWithValidation<string, int>(StringIntegerConverter.CurrentCulture, Validators.IntegerRangeParsing(0, int.MaxValue)));

			// The mix fraction is the complement of the mix ratio, so the bounds swap. For
			// example, a ratio range of 10 to 40 gives 100 - 40 = 60 and 100 - 10 = 90, which
			// keeps the minimum below the maximum.
			var minFraction = 100 - configuration.Mix.MixRatioRange.MaxAsInt;
			var maxFraction = 100 - configuration.Mix.MixRatioRange.MinAsInt;
			mixInject.PerCycle(ParameterIds.MixFraction, VariableSources.MixFraction, new ParameterRange(minFraction, maxFraction));

			// The mix solution is chosen per channel, validated as a solution and passed through
			// unchanged.
			mixInject.PerChannel(ParameterIds.MixSolution, VariableSources.MixSolution, MbValidators.SolutionValidation, ParameterTransform.Identity<Solution>());

			ligandInject.PerCycle(ParameterIds.IsMix, VariableSources.IsMix);
			ligandInject.PerCycle(ParameterIds.Comment, VariableSources.Comment);
			ligandInject.PerCycle(ParameterIds.CommandName, VariableSources.CommandName);
			ligandInject.PerCycle(ParameterIds.CommandTypeName, VariableSources.CommandTypeName);
			// Flow rate and contact time are checked as a pair against VolumeRangeLigand. Values
			// that each pass their own range can still be rejected together.
			commandBuilder.CrossValidate(flowRate, contactTime, FlowRateAndContactTimeValidator.FromRange(configuration.VolumeRangeLigand));

			if (HasSurfaceWash)
			{
				// The wash parameters belong to child command index 0, on the ligand position row.
				var surfaceWashInject = commandBuilder.ForChildCommand(0).ForInject(PositionRowType.Ligand);

				var useSurfaceWash = surfaceWashInject.PerCycle(ParameterIds.UseSurfaceWash, VariableSources.UseSurfaceWash);
				// Position 1 is requested only when the child command, read as a
				// LigandTestInjectSurfaceWashCommand, has UseSurfaceWash set.
				surfaceWashInject.PositionWhen(ParameterIds.PositionNumber(1), data => data.CommandAs<LigandTestInjectSurfaceWashCommand>().UseSurfaceWash);
				var surfaceWashSolution = surfaceWashInject.PerChannel(ParameterIds.Solution, VariableSources.ImmobilizationWashSolution, MbValidators.SolutionValidation, ParameterTransform.Identity<Solution>());
				surfaceWashInject.PerCycle(ParameterIds.AddReportPointAfterInjection, VariableSources.AddReportPointAfterInjectionSurfaceWash);
				// The wash reuses the ligand flow-rate range and the same contact-time checks as
				// the main injection.
				var surfaceWashFlowRate = surfaceWashInject.PerCycle(ParameterIds.FlowRate, VariableSources.ImmobilizationWashFlowRate, configuration.FlowRateRangeLigand);
				var surfaceWashContactTime = surfaceWashInject.PerCycle(ParameterIds.ContactTime, VariableSources.ImmobilizationWashContactTime, Validators.Limit(LimitCheck.Equal, 0), new ParameterTransformWithValidation<string, int>(StringIntegerConverter.CurrentCulture, Validators.IntegerRangeParsing(0, int.MaxValue)));

				commandBuilder.CrossValidate(surfaceWashFlowRate, surfaceWashContactTime, FlowRateAndContactTimeValidator.FromRange(configuration.VolumeRangeLigand));

				// The wash flow rate, contact time and solution are each linked to the
				// use-surface-wash flag.
				commandBuilder.Link(useSurfaceWash, surfaceWashFlowRate);
				commandBuilder.Link(useSurfaceWash, surfaceWashContactTime);
				commandBuilder.Link(useSurfaceWash, surfaceWashSolution);
			}
		}
	}
}
