/*
 * Series-level feature: the upper quartile of each curve's association rise (late minus early
 * binding relative response). Each rise is divided by a normalization factor built from the late
 * relative response and the expected Rmax.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer1.Features
{
	using System.Linq;
	using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
	using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
	using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

	internal sealed class QuartileAssocSlope : IFeature
	{
		public const string NameConst = "QuartileAssocSlope";
		public string Name => NameConst;

		public static double? Calculate(SeriesDataModel seriesData)
		{
			// Nullable arithmetic gives null when either response or the factor is null, and such
			// curves are dropped. For example, early 10, late 30 and factor 2 give (30 - 10) / 2 =
			// 10.
			var relResponseAssocDifNormalized = seriesData.IncludedCurves
				.Concat(seriesData.GloballyIncludedButLocallyExcludedCurves)
				.Select(c => (c.SampleReportPoints.BindingEarly, c.SampleReportPoints.BindingLate))
				.Select(p => (p.Item2.RelativeResponse - p.Item1.RelativeResponse, MathProvider.CalculateNormalizationFactor(p.Item2.RelativeResponse, seriesData.ExpectedRmax)))
				.Where(q => q.Item1.HasValue && q.Item2.HasValue)
				.Select(q => q.Item1!.Value / q.Item2!.Value)
				.ToArray();

			// Fewer than two usable curves yields null instead of a quartile.
			return relResponseAssocDifNormalized.Length < 2 ? null : MathProvider.CalculateUpperQuartile(relResponseAssocDifNormalized);
		}
	}
}
