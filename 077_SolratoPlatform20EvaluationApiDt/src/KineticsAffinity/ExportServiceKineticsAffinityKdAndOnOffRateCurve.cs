/*
 * Fills an evaluation item's kinetics-affinity section with two scatter-plot curve groups: the
 * on/off-rate map and the KD plot. Each entry point takes its view model, caption model, system
 * caption and axis tick formats, keeps only the visible points, and passes them to one shared
 * builder. The builder makes a single scatter chart in which every visible point becomes its own
 * one-point curve. That curve is keyed by the token prefix plus the point's group key and gets its
 * own colour, markers, label and legend key. Exceptions from either path are caught and reported
 * in the returned result rather than thrown.
 */
using System;
using System.Linq;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.OnOffRateMap;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.OnOffRateMap;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.KineticsAffinity
{
    public static class KdOrOnOffRateCurveKeyToken
    {
        /// <summary>
        /// Prefix that is prepended to a point's group key to form its curve key. A group key "G1"
        /// gives "KdOrOnOffRateCurveKey: [GroupKey]=G1".
        /// </summary>
        public static string KdOrOnOffRateCurveGroupKey = "KdOrOnOffRateCurveKey: [GroupKey]=";
    }

    internal static class ExportServiceKineticsAffinityKdAndOnOffRateCurve
    {
        internal static EvaluationExportResult AddOnOffRateCurveData(KineticsAffinityViewModel kineticsAffinityViewModel, EvaluationItem evalItem,
            bool isExcludeChartData)
        {
            var res = new EvaluationExportResult();
            try
            {
                var kineticsVm = kineticsAffinityViewModel.DashboardOnOffRateChartViewModel.KineticOnOffRateViewModel;
                var chartCaption = kineticsAffinityViewModel.Model.OnOffRateModel.KineticChartCaptionModel;
                // Hidden points are dropped here, so when no point is visible the builder returns
                // null and the item gets a null curve group.
                var chartPoints = kineticsVm.Points.Where(p => p.Visible).ToList();
                // The on/off-rate plot uses scientific tick labels on both axes.
                var g = CreateOnOffRateOrKdPlotCurveGroup(kineticsVm.ChartSettings, chartCaption, OnOffRateModel.OnOffRateChartSystemCaption(), chartPoints,
                    AxisTickLabelFormat.Scientific, AxisTickLabelFormat.Scientific, kineticsVm.Legend, kineticsVm.GroupKeyToLegendKeyMap,
                    kineticsVm.DataLabels, isExcludeChartData);
                // This assignment happens only when building succeeds. After an exception, the
                // item's property is left as it was.
                evalItem.EvaluationItemTypeSpecific.KineticsAffinity.OnOffRateCurveGroup = g;
            }
            catch (Exception e)
            {
                // The result keeps a fixed description plus the exception message. The exception
                // itself is not passed on.
                res.IsSuccess = false;
                res.ErrorDescription = "Failed to add on off rate curve data.";
                res.ErrorDescriptionDetailed = e.Message;
            }
            return res;
        }

        internal static EvaluationExportResult AddKdPlotCurveData(KineticsAffinityViewModel kineticsAffinityViewModel, EvaluationItem evalItem,
            bool isExcludeChartData)
        {
            var res = new EvaluationExportResult();
            try
            {
                var kdVm = kineticsAffinityViewModel.DashboardKDChartViewModel.AffinityOnOffRateViewModel;
                var chartCaption = kineticsAffinityViewModel.Model.OnOffRateModel.AffinityChartCaptionModel;
                var chartPoints = kdVm.Points.Where(p => p.Visible).ToList();
                // The KD plot differs from the on/off-rate plot in its X axis, which uses float
                // tick labels; the Y axis stays scientific.
                var g = CreateOnOffRateOrKdPlotCurveGroup(kdVm.ChartSettings, chartCaption, OnOffRateModel.KdChartSystemCaption(), chartPoints, AxisTickLabelFormat.Float,
                    AxisTickLabelFormat.Scientific, kdVm.Legend, kdVm.GroupKeyToLegendKeyMap, kdVm.DataLabels, isExcludeChartData);
                evalItem.EvaluationItemTypeSpecific.KineticsAffinity.KdCurveGroup = g;
            }
            catch (Exception e)
            {
                res.IsSuccess = false;
                res.ErrorDescription = "Failed to add KD chart curve data.";
                res.ErrorDescriptionDetailed = e.Message;
            }
            return res;
        }

        private static CurveGroup CreateOnOffRateOrKdPlotCurveGroup(ChartSettingsViewModel chartSettingsViewModel, ChartCaptionModel chartCaptionModel,
            string chartSystemCaption, System.Collections.Generic.List<Platform20.Common.JalviRo.Api.IChartPoint> chartPoints,
            AxisTickLabelFormat xAxisTickLabelFormat, AxisTickLabelFormat  yAxisTickLabelFormat,
            Platform20.Evaluation.EvaluationManagement.EvaluationChart.LegendViewModel legends, Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy.CurveKeyToLegendKeyMap groupKeyToLegendKeyMap,
            DataLabelsViewModel dataLabelsViewModel, bool isExcludeChartData)
        {
            // Having no points yields null rather than an empty group. This lets callers tell
            // "nothing visible" apart from "data excluded".
            if (!chartPoints.Any())
            {
                return null;
            }
            var curveGroup = new CurveGroup { GroupKey = null };
            // When chart data is excluded, the group is returned with no chart added, so it
            // carries neither axes, legend nor points.
            if (isExcludeChartData)
            {
                return curveGroup;
            }

            var chart = new Chart();
            chart.DisplayProperties.ChartType = EnumDataConverter.ToEnumData(ChartType.Scatter);
            curveGroup.Charts.Add(chart);
            ExportServiceChartHelper.SetAxisSettings(chartSettingsViewModel, chart);
            // These lines come after SetAxisSettings so that the per-plot tick formats are the
            // last values written to the axis settings.
            chart.DisplayProperties.XAxisSetting.TickLabelFormat = EnumDataConverter.ToEnumData(xAxisTickLabelFormat);
            chart.DisplayProperties.YAxisSetting.TickLabelFormat = EnumDataConverter.ToEnumData(yAxisTickLabelFormat);
            ExportServiceChartHelper.SetChartCaptions(chartCaptionModel, chartSystemCaption, chart);

            var legendBoxPlacement = EnumHelper.MapByName<LegendBoxPlacement>(chartSettingsViewModel.LegendPlacement);

            ExportServiceChartHelper.SetLegendBox(legends, legendBoxPlacement, chart);

            // Done once per chart, before the curves are added, because the content selection
            // belongs to the chart and not to each point.
            SetDataLabelContentSelection(dataLabelsViewModel, chart);

            // One curve is made per point, each with exactly one X and one Y value. Points that
            // share a group key produce separate curves with the same curve key.
            foreach (var chartPoint in chartPoints)
            {
                var groupKey = OnOffRateViewModelBase.GroupKeyOfChartPoint(chartPoint);
                var curveKey = KdOrOnOffRateCurveKeyToken.KdOrOnOffRateCurveGroupKey + groupKey;
                var curve = CurveFactory.CreateCurve(CurveType.General, curveKey);
                var series = OnOffRateViewModelBase.SeriesOfChartPoint(chartPoint);
                // Markers come from the series behind the point, not from the point itself.
                curve.Markers = series.AssignedCurveMarkerNames.ToList();
                // A hidden label is exported as null rather than as its text.
                curve.DataLabel = chartPoint.Label.Visible ? chartPoint.Label.Text : null;
                // set color for this curve
                curve.DisplayProperties.CurveColorRgb = chartPoint.Color.ToString();
                curve.XValues.Values.Add(chartPoint.Point.X);
                curve.YValues.Values.Add(chartPoint.Point.Y);
                // assign legend to the curve
                curve.DisplayProperties.LegendKey = groupKeyToLegendKeyMap.GetLegendKeyFor(new Platform20.Evaluation.EvaluationManagement.CurveLogic.StringKey(groupKey));
                chart.Curves.Add(curve);
            }

            return curveGroup;
        }

        private static void SetDataLabelContentSelection(DataLabelsViewModel dataLabelsViewModel, Chart chart)
        {
            // With no selection, DataLabelContentSelection is left unchanged.
            if (dataLabelsViewModel.Selected != null)
            {
                // Finds the available selection whose Source equals the selected value and exports
                // its Text. If nothing matches, the result is null.
                chart.DisplayProperties.DataLabelContentSelection = dataLabelsViewModel.AvailableSelections.FirstOrDefault(a => Equals(a.Source, dataLabelsViewModel.Selected))?.Text;
            }
        }
    }
}
