/*
 * Runs a solvent curve validation over the given points and bulk range and yields the indexes of
 * the points it flags for exclusion. The settings are fixed: relaxed significance, exclusion
 * anywhere, influential points identified and good leverage points not. Indexes follow the order
 * of the array passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.SignalProcessing.SignalCorrection.SolventCorrection;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models
{
    internal class OutlierDetector
    {
        private const double GoodEnoughChi2 = 1;

        private const RegionOfExclusion ExclusionRegion = RegionOfExclusion.Everywhere;

        private const SignificanceLevel Significance = SignificanceLevel.Relaxed;

        private const bool IdentifyGoodLeveragePoints = false;

        private const bool IdentifyInfluentialPoints = true;

        [NotNull]
        public static IEnumerable<int> FindOutlierIndexes([NotNull] SolventCorrectionPoint[] sccPoints, DoubleRange bulkRange)
        {
            // This is an iterator method, so the validation runs only when the result is
            // enumerated, and again on each new enumeration.
            var validation = new SolventCurveValidation();
            // The bulk range bounds are narrowed from double to float for the validation.
            validation.InitializeValidation(sccPoints, (float)bulkRange.Min, (float)bulkRange.Max);
            var excludePoints =
                validation.IdentifyAndExcludeOutliers(
                    GoodEnoughChi2,
                    Significance,
                    ExclusionRegion,
                    IdentifyGoodLeveragePoints,
                    IdentifyInfluentialPoints,
                    -1);
            for (var i = 0; i < excludePoints.Count(); i++)
            {
                if (excludePoints[i])
                {
                    yield return i;
                }
            }
        }
    }
}
