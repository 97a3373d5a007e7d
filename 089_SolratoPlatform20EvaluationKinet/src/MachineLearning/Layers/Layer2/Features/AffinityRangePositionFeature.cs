/*
 * Encodes a relative position as a numeric feature: Beginning maps to 0.0, and every other
 * position maps to 1.0.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    internal sealed class AffinityRangePositionFeature : IFeature
    {
        public const string NameConst = "Affinity range position";

        public string Name => NameConst;

        /// <summary>
        /// Never returns null despite the nullable return type.
        /// </summary>
        public static double? Calculate(RelativePosition relativePosition) =>
            relativePosition == RelativePosition.Beginning ? 0.0 : 1.0;
    }
}
