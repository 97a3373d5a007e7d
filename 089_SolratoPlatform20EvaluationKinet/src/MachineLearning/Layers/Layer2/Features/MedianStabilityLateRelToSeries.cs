/*
 * Takes the curve found by key in the series and passes it, with a StabilityLate selector, to the
 * series' CalculateSeriesMedian. The result and the divisor are then given to MathProvider.Divide.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features;

/// <inheritdoc />
internal sealed class MedianStabilityLateRelToSeries : IFeature
{
#region constants

    public const string NameConst = "Median stability late rel to series";
#endregion

    #region IFeature

    /// <inheritdoc />
    public string Name => NameConst;

    #endregion

    /// <summary>
    /// Selector picks the relative response of each curve's sample StabilityLate point; it may be
    /// null.
    /// </summary>
    static double? Selector(CurveDataModel c) => c.SampleReportPoints.StabilityLate.RelativeResponse;

    public static double? Calculate(
        SeriesDataModel seriesData,
        IKey curveKey,
        double? divisor)
    {
        CurveDataModel curveData = seriesData.FindCurve(curveKey);

        // The curve found here is passed in alongside the selector.
        double? median = seriesData.CalculateSeriesMedian(curveData, Selector);

        return MathProvider.Divide(median, divisor);
    }
}
