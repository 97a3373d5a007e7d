/*
 * Gives, as a ratio, the concentration of the curve with the steepest binding-early slope over the
 * highest concentration of all included and globally-included-but-locally-excluded curves. For
 * example, slopes 0.1, 0.5 and 0.3 at 1e-6, 2e-6 and 4e-6 M give 2e-6 / 4e-6 = 0.5.
 */
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer1.Features
{
    internal sealed class ConcRatioMaxBindingEarlySlope : IFeature
    {
        public const string NameConst = "ConcRatioMaxBESlope";

        public static double? Calculate(SeriesDataModel seriesData)
        {
            var curveSlopesAndConc = seriesData.IncludedCurves
                .Concat(seriesData.GloballyIncludedButLocallyExcludedCurves)
                .Select(c => (c.SampleReportPoints.BindingEarly.Slope, c.ConcentrationInMolar))
                .ToArray();

            double? maxSlope = null;
            double? maxSlopeConc = null;
            double? maxConc = null;

            foreach (var curveSlopeAndConc in curveSlopesAndConc)
            {
                // Curves with a null slope are skipped, and the strict comparison keeps the first
                // curve when slopes tie.
                if (curveSlopeAndConc.Slope != null && (maxSlope == null || curveSlopeAndConc.Slope > maxSlope))
                {
                    maxSlope = curveSlopeAndConc.Slope;
                    maxSlopeConc = curveSlopeAndConc.ConcentrationInMolar;
                }

                // The maximum concentration is taken over every curve, including those whose slope
                // is null.
                if (maxConc == null || curveSlopeAndConc.ConcentrationInMolar > maxConc) maxConc = curveSlopeAndConc.ConcentrationInMolar;
            }

            // Returns null when no curve has a slope or when the largest concentration is zero or
            // negative, which avoids a division by a non-positive value.
            if (maxSlopeConc == null || maxConc <= 0) return null;

            return maxSlopeConc / maxConc;
        }

        public string Name => NameConst;
    }
}
