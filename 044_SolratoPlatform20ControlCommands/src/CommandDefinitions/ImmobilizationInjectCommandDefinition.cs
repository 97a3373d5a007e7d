/*
 * Declares the parameters of an immobilization inject command on samples, buffer-row and mix-row
 * injects. The mix positions depend on the command's IsMix value. It registers a flow rate bounded
 * by the ligand flow-rate range and a contact time entered as text. It also registers a
 * report-point flag and a command name with a length check. The final cross-validation of flow
 * rate against contact time uses both kept handles, so it has to follow their registration.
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
    public class ImmobilizationInjectCommandDefinition : ICommandParameterDefiner
    {
        /// <summary>
        /// A null configuration throws ArgumentNullException here, so DefineParameters can read the
        /// flow-rate, volume and mix ranges without checks.
        /// </summary>
        public ImmobilizationInjectCommandDefinition(IImmobilizationCommandConfiguration configuration)
        {
            Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        private IImmobilizationCommandConfiguration Configuration { get; }

        public void DefineParameters(ICommandParameterBuilder commandBuilder)
        {
            var configuration = Configuration;
            var mainInject = commandBuilder.ForInject(PositionRowType.Samples);
            var ligandSolution = commandBuilder.ForInject(PositionRowType.Buffer);
            var mixSolution = commandBuilder.ForInject(PositionRowType.Mix);
            mainInject.PositionWhen(ParameterIds.Position, _ => true);
            mixSolution.PositionWhen(ParameterIds.PositionMix, data => data.FullCommand.IsMix);
            ligandSolution.PositionWhen(ParameterIds.PositionMixSolution, data => data.FullCommand.IsMix);
            mainInject.Solution();
            var flow = mainInject.PerCycle(ParameterIds.FlowRate, VariableSources.FlowRate, configuration.FlowRateRangeLigand);
            // Contact time is converted from a string using the current culture and parsed with an
            // accepted range of 0 through int.MaxValue. The Limit validator is built from the
            // default LimitCheck value and a limit of 0.
            var contact = mainInject.PerCycle(
                ParameterIds.ContactTime,
                VariableSources.ContactTime,
                Validators.Limit(default(LimitCheck), 0),
                new ParameterTransformWithValidation<string, int>(
                    Framework.Parameters.Converters.StringIntegerConverter.CurrentCulture,
                    Validators.IntegerRangeParsing(0, int.MaxValue)));
            // The range is derived as the complement to 100 of the mix ratio range, with bounds
            // swapped; a ratio range of 20 to 50 gives a mix fraction range of 50 to 80.
            var lowerMixRangeBound = 100 - Configuration.Mix.MixRatioRange.MaxAsInt;
            var upperMixRangeBound = 100 - Configuration.Mix.MixRatioRange.MinAsInt;
            var mixRange = new ParameterRange(lowerMixRangeBound, upperMixRangeBound);
            mainInject.PerCycle(ParameterIds.MixFraction, VariableSources.MixFraction, mixRange);
            ligandSolution.PerChannel(ParameterIds.MixSolution, VariableSources.MixSolution, MbValidators.SolutionValidation, ParameterTransform.Identity<Solution>());
            mainInject.PerCycle(ParameterIds.IsMix, VariableSources.IsMix);
            mainInject.PerCycle(ParameterIds.AddReportPointAfterInjection, VariableSources.AddReportPointAfterInjection);
            mainInject.PerCycle(ParameterIds.Comment, VariableSources.Comment);
            // The command name must be 1 to 50 characters long, and the identity transform leaves
            // the accepted string unchanged.
            mainInject.PerCycle(ParameterIds.CommandName, VariableSources.CommandName, MbValidators.StringLength(1, 50), ParameterTransform.Identity<string>());
            mainInject.PerCycle(ParameterIds.CommandTypeName, VariableSources.CommandTypeName);

            // The validator is built from the ligand volume range and checks the flow and contact
            // handles registered above, both int-typed.
            commandBuilder.CrossValidate<int, int>(flow, contact, FlowRateAndContactTimeValidator.FromRange(configuration.VolumeRangeLigand));
        }
    }
}
