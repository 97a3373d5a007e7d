/*
 * Averages the valid binding-early continuous order penalties over included and
 * globally-included-but-locally-excluded curves, judged against the expected Rmax. For example,
 * valid penalties 0.2, null and 0.4 give 0.3.
 */
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer1.Features
{
    internal class ContinuousBindingEarlyResponseOrder : IFeature
    {
        public const string NameConst = "ContinuousBindingEarlyResponseOrder";

        public static double? Calculate(SeriesDataModel seriesData)
        {
            var curves = seriesData.IncludedCurves.Concat(seriesData.GloballyIncludedButLocallyExcludedCurves).ToList();
            var continuousOrderPenaltys = ContinuousOrderPenaltyCalculator.CalculateBindingEarly(curves, seriesData.ExpectedRmax).Values
                .Where(v => v.IsValid)
                .Select(v => v.Penalty)
                .ToList();
            // Average over nullable doubles ignores nulls, so only series with no non-null penalty
            // at all, including an empty list, return null here.
            if (!continuousOrderPenaltys.Any(s => s != null)) return null;

            return continuousOrderPenaltys.Average();
        }

        public string Name => NameConst;
    }
}
