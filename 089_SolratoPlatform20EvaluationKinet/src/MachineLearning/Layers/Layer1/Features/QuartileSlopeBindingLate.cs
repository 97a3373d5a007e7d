/*
 * Series-level feature: the upper quartile of the late binding slopes. Each slope is divided by a
 * normalization factor from the same report point's relative response and the expected Rmax.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer1.Features
{
	using System.Linq;
	using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
	using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
	using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

	internal sealed class QuartileSlopeBindingLate : IFeature
	{
		public const string NameConst = "QuartileSlopeBL";
		public string Name => NameConst;

		public static double? Calculate(SeriesDataModel seriesData)
		{
			// Pairs where the slope or the factor is null are dropped before dividing. For
			// example, slope 6 with factor 3 contributes 2.
			var slopesBindingLateNormalized =
				seriesData.IncludedCurves.Concat(
					seriesData.GloballyIncludedButLocallyExcludedCurves).Select(c => (c.SampleReportPoints.BindingLate.Slope, MathProvider.CalculateNormalizationFactor(c.SampleReportPoints.BindingLate.RelativeResponse, seriesData.ExpectedRmax))).Where(q => q.Item1.HasValue && q.Item2.HasValue).Select(q => q.Item1!.Value / q.Item2!.Value).ToArray();

			// Fewer than two values yields null rather than a quartile.
			return slopesBindingLateNormalized.Length < 2 ? null : MathProvider.CalculateUpperQuartile(slopesBindingLateNormalized);
		}
	}
}
