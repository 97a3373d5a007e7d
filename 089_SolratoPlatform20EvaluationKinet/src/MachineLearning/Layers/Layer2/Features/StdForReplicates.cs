/*
 * Computes a relative spread of replicate responses at equal concentrations, reported per curve.
 * All non-null affinity points of the globally included sample curves are grouped by exact molar
 * concentration, and each group gets a normalized standard deviation. A curve receives its group's
 * value only if it has exactly one affinity point; otherwise its entry is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    internal class StdForReplicates : IFeature
    {
        public const string NameConst = "Standard deviation for replicates normalized with average";

        public string Name
        {
            get { return NameConst; }
        }

        public static double? Calculate(double? stdResponse)
        {
            // Passes the precomputed value through unchanged.
            return stdResponse;
        }

        public static Dictionary<IKey, double?> CalculateNormalizedStandardDeviation(
            ICurveExcludeSeriesModel seriesModel)
        {
            var concentrationAndStdResponse = seriesModel
                .AllGloballyIncludedSampleCurves.SelectMany(c => c.AffinityPoints)
                .Where(p => p != null)
                .GroupBy(p => p.MolarConcentration)
                .ToDictionary(g => g.Key, g => NormalizedStandardDeviation(g.Select(p => p.Response).ToArray()));
            // ToDictionary throws ArgumentException if two included curves share a CurveKey.
            return seriesModel.AllGloballyIncludedSampleCurves.ToDictionary(
                c => c.CurveKey,
                c => CalculateNormalizedStandardDeviationForCurve(concentrationAndStdResponse, c.AffinityPoints));
        }
        
        private static double? CalculateNormalizedStandardDeviationForCurve(
            IDictionary<double, double> concentrationAndStdResponse, IReadOnlyCollection<AffinityPoint> affinityPoints)
        {
            // Curves with none or several points, or one null point, get null rather than a value.
            if (affinityPoints.Count != 1 || affinityPoints.First() == null)
            {
                return null;
            }

            var affinityPoint = affinityPoints.First();
            if (!concentrationAndStdResponse.ContainsKey(affinityPoint.MolarConcentration))
            {
                return null;
            }

            return concentrationAndStdResponse[affinityPoint.MolarConcentration];
        }
        
        private static double NormalizedStandardDeviation(IReadOnlyCollection<float> data)
        {
            var average = data.Average();
            // The divisor is never below 1, so averages under 1, including zero or negative ones,
            // leave the raw deviation unscaled; for example, an average of 0.5 divides by 1.
            return Math.Sqrt(data.Average(v => Math.Pow(v - average, 2))) / Math.Max(1, average);
        }
    }
}
