/*
 * Series-level feature built from the globally included sample curves. Each curve gets an
 * association linear fit, and its error is scaled by a normalization factor from that curve's late
 * binding relative response and the expected Rmax. Curves whose error is null are left out, and
 * the upper quartile of the remaining errors is returned.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer1.Features
{
	using System.Collections.Generic;
	using System.Linq;
	using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
	using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
	using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
	using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features;
	using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
	using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

	internal sealed class QuartileAssocLinearError : IFeature
	{
		public const string NameConst = "Quartile association linear curve error";
		public string Name => NameConst;

		public static double? Calculate(SeriesDataModel seriesData, IFeatureSeriesModel seriesModel)
		{
			// Materialized so that the curves are enumerated once, shared by the fit dictionary
			// and the loop.
			var curves = seriesModel.AllGloballyIncludedSampleCurves.ToList();
			var kinFitsAssoc = curves.ToDictionary(c => c.CurveKey, AssociationLinearFitCalculator.Fit);
			// Keyed by curve key over both locally included and locally excluded curves. Every
			// globally included curve must appear here, or the lookup below throws
			// KeyNotFoundException. Duplicate keys make ToDictionary throw.
			var perCurve = seriesData.IncludedCurves.Concat(seriesData.GloballyIncludedButLocallyExcludedCurves).ToDictionary(c => c.CurveKey, c => c);

			var allErr = new List<double>();

			foreach (var c in curves)
			{
				var nc = AssocLinearError.Calculate(
					MathProvider.CalculateNormalizationFactor(perCurve[c.CurveKey].SampleReportPoints.BindingLate.RelativeResponse, seriesData.ExpectedRmax),
					kinFitsAssoc[c.CurveKey]);
				if (nc.HasValue)
				{
					allErr.Add(nc.Value);
				}
			}

			// The list is passed on whatever its length, so CalculateUpperQuartile decides what
			// zero or one error yields.
			return MathProvider.CalculateUpperQuartile(allErr);
		}
	}
}
