/*
 * Sets the axis scaling of concentration thumbnail groups from the X and Y scale modes in the
 * thumbnail settings. Each group holds calibration, sample and control-sample charts. In
 * individual mode every chart's axis is put on auto scale. In any other mode one range is built
 * from the union of the min/max bounds of all charts of one kind across the groups, and that range
 * is written as a fixed manual range to each of those charts. Control-sample Y axes are handled
 * apart and fitted against calibration X data, not their own Y bounds. The scale mode is read from
 * the settings on every call, not cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    /// <summary>
    /// Holds only the settings; all scaling state lives in the chart view models passed in.
    /// </summary>
    public class ConcentrationThumbnailScaler
    {
        private readonly ThumbnailSettingsModel _settings;

        public ConcentrationThumbnailScaler(ThumbnailSettingsModel settings)
        {
            _settings = settings;
        }

        /// <summary>
        /// The two axes are independent, and each follows its own scale mode from the settings.
        /// </summary>
        public void RescaleBothAxes<T>(IReadOnlyCollection<T> groups) where T : ConcentrationThumbnailViewModel
        {
            RescaleX(groups);
            RescaleY(groups);
        }

        public void RescaleX<T>(IReadOnlyCollection<T> groups) where T : ConcentrationThumbnailViewModel
        {
            Rescale(groups, _settings.XSettings.ScaleMode, XAxis, XBoundsRange);
            // Control X axes follow the same mode and selectors, but form their own set, so in
            // shared mode they get a range separate from the calibration and sample charts.
            ScaleControlX(groups, _settings.XSettings.ScaleMode, XAxis, XBoundsRange);
        }

        public void RescaleY<T>(IReadOnlyCollection<T> groups) where T : ConcentrationThumbnailViewModel
        {
            Rescale(groups, _settings.YSettings.ScaleMode, YAxis, YBoundsRange);
            // No bounds selector is passed because the control Y range is built from calibration X
            // data.
            ScaleControlY(groups, _settings.YSettings.ScaleMode, YAxis);
        }

        #region private members

        /// <summary>
        /// These selectors let one scaling routine work on either axis: one picks the axis to
        /// change, the other reduces combined bounds to that axis's range.
        /// </summary>
        private static ChartAxisViewModel XAxis(ThumbnailChartViewModel chart) => chart.XAxis;

        private static Range XBoundsRange(CurveDataBounds b) => b.ToXRange();

        private static ChartAxisViewModel YAxis(ThumbnailChartViewModel chart) => chart.YAxis;

        private static Range YBoundsRange(CurveDataBounds b) => b.ToYRange();

        private static void Rescale<T>(IReadOnlyCollection<T> groups, ScaleMode newScaleMode,
          Func<ThumbnailChartViewModel, ChartAxisViewModel> axis, Func<CurveDataBounds, Range> boundsRange)
          where T : ConcentrationThumbnailViewModel
        {
            // Any mode other than Individual is treated as shared scaling.
            if (newScaleMode == ScaleMode.Individual)
            {
                ScaleToIndividual(groups.Select(g => g.Calibration), axis);
                ScaleToIndividual(groups.Select(g => g.Samples), axis);
                return;
            }

            // Calibration and sample charts are scaled as two separate sets. The lists are
            // materialised because ScaleToSame enumerates them twice, once to find the range and
            // once to apply it.
            ScaleToSame(groups.Select(g => g.Calibration).ToList(), axis, boundsRange);
            ScaleToSame(groups.Select(g => g.Samples).ToList(), axis, boundsRange);
        }

        private static void ScaleControlX<T>(IEnumerable<T> groups, ScaleMode newScaleMode, Func<ThumbnailChartViewModel, ChartAxisViewModel> axis,
            Func<CurveDataBounds, Range> boundsRange) where T : ConcentrationThumbnailViewModel
        {
            if (newScaleMode == ScaleMode.Individual)
            {
                ScaleToIndividual(groups.Select(g => g.ControlSamples), axis);
            }
            else
            {
                ScaleToSame(groups.Select(g => g.ControlSamples).ToList(), axis, boundsRange);
            }
        }

        private static void ScaleControlY<T>(IReadOnlyCollection<T> groups, ScaleMode newScaleMode,
                                   Func<ThumbnailChartViewModel, ChartAxisViewModel> axis) where T : ConcentrationThumbnailViewModel
        {
            if (newScaleMode == ScaleMode.Individual)
            {
                // Individual mode still sets a manual range per group, made from the group's
                // calibration X span and its control points' Y span.
                foreach (T group in groups)
                {
                    var range = RangeForControlYAxis(group);
                    group.ControlSamples.YAxis.IsAutoScale = false;
                    group.ControlSamples.YAxis.SetManualMinMax(range.Min, range.Max);
                    group.ControlSamples.Zooming.ZoomOutToShowMax();
                }
            }
            else
            {
                // Shared mode applies the X range of all calibration charts to every control Y
                // axis, so control Y axes line up with the common calibration X axis.
                var commonRange = FindCommonRange(groups.Select(g => g.Calibration), b => b.ToXRange());
                ScaleToRange(groups.Select(g => g.ControlSamples), axis, commonRange);
            }
        }

        private static Range RangeForControlYAxis<T>(T group) where T : ConcentrationThumbnailViewModel
        {
            // This is the union of each calculated calibration curve's bounds and a one-point
            // bounds for every calibration left point, reduced to its X range.
            Range maxYvaluesDataBounds = CurveDataBounds
                                                   .Union(
                                                       group
                                                           .Calibration
                                                           .CalculatedCurves.Select(p => p.CurveDataBounds)
                                                           .Concat(group.Calibration.LeftPoints
                                                                        .Select(p =>
                                                                                    new CurveDataBounds(p.Point))
                                                                   ))
                                                   .ToXRange();
            Range rangeForControlYAxis = CurveDataBounds.Union(
                                               group.ControlSamples.LeftPoints.Select(p => new CurveDataBounds(p.Point))).ToYRange();
            // The result combines the control points' Y span with the calibration X span of the
            // same group.
            return rangeForControlYAxis.Merge(maxYvaluesDataBounds);
        }

        private static void ScaleToIndividual(IEnumerable<ThumbnailChartViewModel> charts,
            Func<ThumbnailChartViewModel, ChartAxisViewModel> axis)
        {
            foreach (var chart in charts)
            {
                // Auto scale lets each chart fit its own data, so no manual range is set here.
                axis(chart).IsAutoScale = true;
                chart.Zooming.ZoomOutToShowMax();
            }
        }

        private static void ScaleToSame(IReadOnlyCollection<ThumbnailChartViewModel> charts,
            Func<ThumbnailChartViewModel, ChartAxisViewModel> axis, Func<CurveDataBounds, Range> boundsRange)

        {
            Range commonRange = FindCommonRange(charts, boundsRange);
            ScaleToRange(charts, axis, commonRange);
        }

        private static void ScaleToRange(IEnumerable<ThumbnailChartViewModel> charts,
                                 Func<ThumbnailChartViewModel, ChartAxisViewModel> axis, Range commonRange)
        {
            foreach (var chart in charts)
            {
                var channelAxisData = axis(chart);
                // Auto scale is turned off before the manual limits are written, so every chart in
                // the set ends up with the same fixed range.
                channelAxisData.IsAutoScale = false;
                channelAxisData.SetManualMinMax(commonRange.Min, commonRange.Max);
                chart.Zooming.ZoomOutToShowMax();
            }
        }

        private static Range FindCommonRange(IEnumerable<ThumbnailChartViewModel> charts,
            Func<CurveDataBounds, Range> boundsRange)
        {
            // The fold starts from NoBounds and unions each chart's CalculateMinMax result, so the
            // range covers every chart's data. The axis selector is applied only to the combined
            // bounds.
            var bounds = charts
                           .Select(g => g.CalculateMinMax())
                           .Aggregate(CurveDataBounds.NoBounds,
                               (CurveDataBounds a, CurveDataBounds b) => a.Union(b));

            var range = boundsRange(bounds);

            // A zero-width range is widened by 0.5 on each side. For example, Min = Max = 3
            // becomes 2.5 to 3.5.
            if (!IsRangeToSmalToRender(range))
                return range;

            return new MinMaxRange(range.Min - 0.5,
                range.Max + 0.5);
        }

        private static bool IsRangeToSmalToRender(Range range)
        {
            // double.Epsilon is the smallest positive double, so in practice this is true only
            // when Min and Max are equal.
            return Math.Abs(range.Min - range.Max) < double.Epsilon;
        }

        #endregion
    }
}
