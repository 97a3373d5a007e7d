/*
 * Series-level feature built from the globally included sample curves. For each curve, the early
 * stability relative response is divided by a normalization factor from the late binding relative
 * response and the expected Rmax. The upper quartile of those quotients is returned.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer1.Features
{
	using System.Collections.Generic;
	using System.Linq;
	using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
	using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
	using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
	using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
	using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

	internal class QuartileStabilityEarlyByBindingLate : IFeature
	{
		public const string NameConst = "QuartileSE/BL";
		public string Name => NameConst;

		public static double? Calculate(SeriesDataModel seriesData, IFeatureSeriesModel seriesModel)
		{
			var globallyIncludedCurves = seriesModel.AllGloballyIncludedSampleCurves.ToList();

			var allQuotients = new List<double>();
			// Covers both locally included and locally excluded curves. A globally included curve
			// missing here makes the indexer throw KeyNotFoundException.
			var perCurve = seriesData.IncludedCurves.Concat(seriesData.GloballyIncludedButLocallyExcludedCurves).ToDictionary(c => c.CurveKey, c => c);

			foreach (var c in globallyIncludedCurves)
			{
				var normalizationFactor = MathProvider.CalculateNormalizationFactor(perCurve[c.CurveKey].SampleReportPoints.BindingLate.RelativeResponse, seriesData.ExpectedRmax);

				// Lifted division gives null when either operand is null, and those curves are
				// skipped. For example, 12 over factor 4 gives 3.
				var quotient =
					perCurve[c.CurveKey].SampleReportPoints.StabilityEarly.RelativeResponse / normalizationFactor;

				if (quotient.HasValue)
				{
					allQuotients.Add(quotient!.Value);
				}
			}

			// Fewer than two quotients yields null.
			return allQuotients.Count < 2 ? null : MathProvider.CalculateUpperQuartile(allQuotients);
		}
	}
}
