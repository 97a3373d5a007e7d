/*
 * Draws a calibration trend as a line whose y values come from the supplied curve calculator for
 * one fixed channel normalization mode. The data bounds and the brush are worked out once, in the
 * constructor, and do not change afterwards. The curve has no tooltip text, is always visible,
 * always takes part in auto-scaling and is always drawn as a line.
 */
using BrushesAndCommon = Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public class CalibrationTrendCurveViewModel : PropertyChangedNotifier, ICalculatedCurve
    {
        private readonly ICurveCalculator _curveCalculator;
        private readonly ChannelNormalizationMode _channelNormalizationMode;

        public Brush Color { get; }

        public string Tooltip => string.Empty;

        public bool Visible => true;

        public bool AffectsAutoScale => true;

        public ChartCurveShape Shape => ChartCurveShape.Line;

        public CurveDataBounds CurveDataBounds { get; }

        public CalibrationTrendCurveViewModel(ICurveCalculator curveCalculator, IEnumerable<TrendPointModel> trendPoints,
            BrushesAndCommon.ChartColor color, ChannelNormalizationMode channelNormalizationMode)
        {
            _curveCalculator = curveCalculator;
            _channelNormalizationMode = channelNormalizationMode;
            CurveDataBounds = CalculateBounds(trendPoints);
            Color = BrushesAndCommon.ChartColors.GetBrushFromColor(color);
        }

        /// <summary>
        /// The normalization mode passed to the calculator is the one fixed at construction, so
        /// every call for the same x values uses the same mode.
        /// </summary>
        public double[] CalculateYValues(double[] xValues)
        {
            return _curveCalculator.Calculate(_channelNormalizationMode, xValues);
        }

        /// <summary>
        /// The x range comes from each point's expected concentration and the y range from its
        /// interpolated measured value. For points (1, 10) and (5, 4) the bounds are (1, 4, 5, 10).
        /// With no points, Min throws InvalidOperationException.
        /// </summary>
        private static CurveDataBounds CalculateBounds(IEnumerable<TrendPointModel> points)
        {
            // The points are materialized once so that both projections read the same items, even
            // if the source is a single-pass sequence.
            var pointsList = points.ToList();
            var xValues = pointsList.Select(p => p.ExpectedConcentration).ToArray();
            var yValues = pointsList.Select(p => p.InterpolatedMeasuredValue).ToArray();

            return new CurveDataBounds(xValues.Min(), yValues.Min(), xValues.Max(), yValues.Max());
        }
    }
}
