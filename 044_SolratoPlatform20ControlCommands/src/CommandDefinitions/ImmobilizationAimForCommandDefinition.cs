/*
 * Declares the parameters of an immobilization "aim for" command on three inject handles: samples,
 * buffer row and mix row. The positions for the mix and for the mix solution depend on the
 * command's IsMix value, while the main position's condition accepts every input. The target level
 * is bounded by a configured range. The mix fraction range is derived from the configured mix
 * ratio range. No handles are kept, so nothing is linked, cross-validated or ordered.
 */
using System;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources;

namespace Solrato.Platform20.Control.CommandsBusiness.CommandDefinitions
{
    public sealed class ImmobilizationAimForCommandDefinition : ICommandParameterDefiner
    {
        /// <summary>
        /// A null configuration is rejected at construction, because DefineParameters reads its
        /// target-level range and mix ratio range without further checks.
        /// </summary>
        public ImmobilizationAimForCommandDefinition(IImmobilizationLigandAimForCommandConfiguration configuration)
        {
            Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        private IImmobilizationLigandAimForCommandConfiguration Configuration { get; }

        public void DefineParameters(ICommandParameterBuilder commandBuilder)
        {
            var configuration = Configuration;
            var mainInject = commandBuilder.ForInject(PositionRowType.Samples);
            var ligandSolution = commandBuilder.ForInject(PositionRowType.Buffer);
            var mixSolution = commandBuilder.ForInject(PositionRowType.Mix);
            // positions for the main inject, the mix and the solution used to build the mixture
            mainInject.PositionWhen(ParameterIds.Position, _ => true);
            mixSolution.PositionWhen(ParameterIds.PositionMix, data => data.FullCommand.IsMix);
            ligandSolution.PositionWhen(ParameterIds.PositionMixSolution, data => data.FullCommand.IsMix);
            mainInject.Solution();
            mainInject.PerCycle(ParameterIds.TargetLevel, VariableSources.TargetLevel, configuration.TargetLevelParameterRange);
            // The mix fraction range is the complement to 100 of the configured mix ratio range,
            // with the bounds swapped so that lower ≤ upper when min ≤ max; a ratio range of 10 to
            // 40 gives a fraction range of 60 to 90.
            var lowerMixRangeBound = 100 - Configuration.Mix.MixRatioRange.MaxAsInt;
            var upperMixRangeBound = 100 - Configuration.Mix.MixRatioRange.MinAsInt;
            var mixRange = new ParameterRange(lowerMixRangeBound, upperMixRangeBound);
            mainInject.PerCycle(ParameterIds.MixFraction, VariableSources.MixFraction, mixRange);
            // The mix solution is a per-channel value on the buffer-row inject, checked by the
            // solution validator and passed through the identity transform unchanged.
            ligandSolution.PerChannel(ParameterIds.MixSolution, VariableSources.MixSolution, MbValidators.SolutionValidation, ParameterTransform.Identity<Solution>());
            mainInject.PerCycle(ParameterIds.IsMix, VariableSources.IsMix);
            mainInject.PerCycle(ParameterIds.Comment, VariableSources.Comment);
            mainInject.PerCycle(ParameterIds.CommandName, VariableSources.CommandName);
            mainInject.PerCycle(ParameterIds.CommandTypeName, VariableSources.CommandTypeName);
        }
    }
}
