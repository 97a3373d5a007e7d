/*
 * Turns calibration and trend models into chart curve view models. Curves whose fit did not
 * succeed are skipped. Each remaining curve gets its color from the color map, keyed by the
 * curve's Number. The results are deferred LINQ queries, so each enumeration builds new view
 * models and reads the color map again.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public static class ConcentrationChartCurves
    {
        /// <summary>
        /// Returns the view model sequence directly as ICalculatedCurve through IEnumerable
        /// covariance, so both methods yield the same objects for a given enumeration.
        /// </summary>
        public static IEnumerable<ICalculatedCurve> CreateCalibrationCurves(
            IEnumerable<CalibrationCurveModel> calibrationCurves,
            ChannelNormalizationMode channelNormalizationMode,
            ConcentrationColorMap colorMap)
        {
            return CreateCalibrationCurveViewModels(calibrationCurves, channelNormalizationMode, colorMap);
        }

        public static IEnumerable<CalibrationCurveViewModel> CreateCalibrationCurveViewModels(
            IEnumerable<CalibrationCurveModel> calibrationCurves,
            ChannelNormalizationMode channelNormalizationMode,
            ConcentrationColorMap colorMap)
        {
            // Success of the fit is checked for the given normalization mode. A curve that fits in
            // one mode and fails in another appears only for the first.
            return calibrationCurves
                .Where(c => c.IsFitSuccessful(channelNormalizationMode))
                .Select(c => new CalibrationCurveViewModel(c, c.IncludedCalibrationPoints,
                    c.Number, colorMap.FindColor(c.Number), channelNormalizationMode));
        }

        /// <summary>
        /// Same conversion as for calibration curves, typed as ICalculatedCurve for chart
        /// consumers.
        /// </summary>
        public static IEnumerable<ICalculatedCurve> CreateTrendCurves(
            IEnumerable<CalibrationTrendModel> calibrationTrends,
            ChannelNormalizationMode channelNormalizationMode,
            ConcentrationColorMap colorMap)
        {
            return CreateTrendCurveViewModels(calibrationTrends, channelNormalizationMode, colorMap);
        }

        public static IEnumerable<TrendCurveViewModel> CreateTrendCurveViewModels(
            IEnumerable<CalibrationTrendModel> calibrationTrends,
            ChannelNormalizationMode channelNormalizationMode,
            ConcentrationColorMap colorMap)
        {
            // Unlike calibration curves, trend success is a property that does not depend on the
            // normalization mode. The mode is only passed to each view model.
            return calibrationTrends
                .Where(c => c.IsFitSuccessful)
                .Select(c => new TrendCurveViewModel(c, c.IncludedCalibrationPoints,
                    c.Number, colorMap.FindColor(c.Number), channelNormalizationMode));
        }
    }
}
