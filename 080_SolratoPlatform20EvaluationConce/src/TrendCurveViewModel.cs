/*
 * Represents one calibration trend as a line curve on a chart, with y-values computed by a curve
 * calculator under a fixed channel normalization mode. The constructor also computes the curve's
 * data bounds from the calibration points, keeping only points that have a measured value under
 * that mode; x is the cumulative cycle number and y the measured value. The curve is always
 * visible, has an empty tooltip and takes part in auto-scaling.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public class TrendCurveViewModel : PropertyChangedNotifier, ICalibrationOrTrendCurveViewModel
    {
        private readonly ICurveCalculator _curveCalculator;
        private readonly ChannelNormalizationMode _channelNormalizationMode;
        public int Number { get; }
        public Brush Color { get; }

        public string Tooltip => string.Empty;

        public bool Visible => true;
        public bool AffectsAutoScale => true;
        public ChartCurveShape Shape => ChartCurveShape.Line;
        public CurveDataBounds CurveDataBounds { get; }
        
        public TrendCurveViewModel(ICurveCalculator curveCalculator, IEnumerable<PointModel> calibrationPoints, int number,
            ChartColor color, ChannelNormalizationMode channelNormalizationMode)
        {
            _curveCalculator = curveCalculator;
            _channelNormalizationMode = channelNormalizationMode;
            // CalculateBounds reads _channelNormalizationMode, so that field must be assigned
            // before this call.
            CurveDataBounds = CalculateBounds(calibrationPoints);
            Number = number;
            Color = ChartColors.GetBrushFromColor(color);
        }

        public double[] CalculateYValues(double[] xValues)
        {
            return _curveCalculator.Calculate(_channelNormalizationMode, xValues);
        }

        private CurveDataBounds CalculateBounds(IEnumerable<PointModel> points)
        {
            // Filtering once into a list keeps the x and y arrays aligned on the same points, and
            // because points without a value are removed, GetValueOrDefault below never supplies a
            // 0.
            var nonEmptyPoints = points.Where(p => p.GetMeasuredValue(_channelNormalizationMode).HasValue).ToList();
            var xValues = nonEmptyPoints.Select(p => p.CumulativeCycleNumber).ToArray();
            var yValues = nonEmptyPoints.Select(p => p.GetMeasuredValue(_channelNormalizationMode).GetValueOrDefault()).ToArray();
            // Min and Max throw InvalidOperationException on an empty array, so at least one point
            // needs a measured value. Example: points (x 1, y 5), (x 3, no value) and (x 4, y 2)
            // give min x 1, min y 2, max x 4 and max y 5.
            return new CurveDataBounds(xValues.Min(), yValues.Min(), xValues.Max(), yValues.Max());
        }
    }
}
