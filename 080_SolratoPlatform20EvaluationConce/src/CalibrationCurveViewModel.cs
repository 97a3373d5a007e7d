/*
 * Represents one calibration curve as a chart line. Y values are computed on demand by the curve
 * calculator for whatever X values the chart requests, using the normalization mode fixed at
 * construction. The data bounds are computed once from the calibration points. The curve is always
 * visible, drawn as a line, counted in auto-scaling, and has an empty tooltip.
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
    public class CalibrationCurveViewModel : PropertyChangedNotifier, ICalibrationOrTrendCurveViewModel
    {
        private readonly ICurveCalculator _curveCalculator;
        private readonly ChannelNormalizationMode _channelNormalizationMode;
        public int Number { get; }
        public Brush Color { get; }
        public string Tooltip { get { return string.Empty; } }
        public bool Visible { get { return true; } }
        public bool AffectsAutoScale { get { return true; } }
        public ChartCurveShape Shape { get { return ChartCurveShape.Line; } }
        public CurveDataBounds CurveDataBounds { get; }

        public CalibrationCurveViewModel(ICurveCalculator curveCalculator, IEnumerable<PointModel> calibrationPoints, int number, ChartColor color, ChannelNormalizationMode channelNormalizationMode)
        {
            _curveCalculator = curveCalculator;
            _channelNormalizationMode = channelNormalizationMode;
            // This must follow the assignment of _channelNormalizationMode, because
            // CalculateBounds reads that field to get measured values.
            CurveDataBounds = CalculateBounds(calibrationPoints);

            Number = number;

            Color = ChartColors.GetBrushFromColor(color);
        }

        /// <summary>
        /// This passes straight through to the calculator with the stored normalization mode.
        /// </summary>
        public double[] CalculateYValues(double[] xValues)
        {
            return _curveCalculator.Calculate(_channelNormalizationMode, xValues);
        }

        /// <summary>
        /// Only points with both an expected concentration and a measured value count. For example,
        /// (1,10), (5,40) and (2,no value) give X 1..5 and Y 10..40. If no point qualifies, Min on
        /// the empty array throws InvalidOperationException.
        /// </summary>
        private CurveDataBounds CalculateBounds(IEnumerable<PointModel> points)
        {
            List<PointModel> filteredPoints = points.Where(p => p.ExpectedConcentration.HasValue && p.GetMeasuredValue(_channelNormalizationMode).HasValue).ToList();
            // GetValueOrDefault never falls back to the default here, because the filter above
            // kept only points that have both values.
            float[] filteredXValues = filteredPoints.Select(p => p.ExpectedConcentration.GetValueOrDefault()).ToArray();
            double[] filteredYValues = filteredPoints.Select(p => p.GetMeasuredValue(_channelNormalizationMode).GetValueOrDefault()).ToArray();
            return new CurveDataBounds(filteredXValues.Min(), filteredYValues.Min(),
                filteredXValues.Max(), filteredYValues.Max());
        }
    }
}
