/*
 * Series-level feature: the upper quartile of the early binding slopes. Each slope is divided by a
 * normalization factor from that curve's late binding relative response and the expected Rmax.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer1.Features
{
	using System.Linq;
	using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
	using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
	using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

	internal sealed class QuartileSlopeBindingEarly : IFeature
	{
		public const string NameConst = "QuartileSlopeBE";
		public string Name => NameConst;

		public static double? Calculate(SeriesDataModel seriesData)
		{
			// Curves with a null slope or a null factor are skipped. For example, slope 4 with
			// factor 2 contributes 2.
			var slopesBindingEarlyNormalized = seriesData.IncludedCurves
				.Concat(seriesData.GloballyIncludedButLocallyExcludedCurves)
				.Select(c => (c.SampleReportPoints.BindingEarly.Slope, MathProvider.CalculateNormalizationFactor(c.SampleReportPoints.BindingLate.RelativeResponse, seriesData.ExpectedRmax)))
				.Where(q => q.Item1.HasValue && q.Item2.HasValue)
				.Select(q => q.Item1!.Value / q.Item2!.Value)
				.ToArray();

			// Fewer than two normalized slopes yields null.
			return slopesBindingEarlyNormalized.Length < 2 ? null : MathProvider.CalculateUpperQuartile(slopesBindingEarlyNormalized);
		}
	}
}
