/*
 * Divides each included sample curve's stability-early response by a factor built from its
 * binding-late response and the expected Rmax, then reports the upper quartile of these ratios.
 * The curve list comes from the series model and the report points from the series data, joined
 * through their curve keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using IKey = Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic.IKey;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    /// <summary>
    /// Layer: 4
    /// </summary>
    internal sealed class QuartileStabilityEarlyByBindingLateForIncludedCurves : Interfaces.IFeature
    {
        public const string NameConst = "QuartileSE/BL";

        public string Name => NameConst;

        public static double? Calculate(SeriesDataModel seriesData, Interfaces.IFeatureSeriesModel seriesModel)
        {
            var curveKeys = seriesModel.AllIncludedSampleCurves.ToList();
            // ToDictionary throws if two included curves share a key, and the lookups below throw
            // if the series model names a curve absent from the series data.
            var curvesByKey = seriesData.IncludedCurves.ToDictionary(c => c.CurveKey, c => c);

            var normalizedStabilityEarly = new List<double>();
            foreach (var curveKey in curveKeys)
            {
                var normalizationFactor = MathProvider.CalculateNormalizationFactor(
                    curvesByKey[curveKey.CurveKey].SampleReportPoints.BindingLate.RelativeResponse,
                    seriesData.ExpectedRmax);
                // Lifted division gives null when the response or the factor is null, and such
                // curves are skipped.
                var value = curvesByKey[curveKey.CurveKey].SampleReportPoints.StabilityEarly.RelativeResponse / normalizationFactor;
                if (value != null)
                {
                    normalizedStabilityEarly.Add(value.Value);
                }
            }

            // With fewer than two ratios no quartile is computed.
            if (normalizedStabilityEarly.Count < 2)
            {
                return null;
            }
            return MathProvider.CalculateUpperQuartile(normalizedStabilityEarly);
        }
    }
}
