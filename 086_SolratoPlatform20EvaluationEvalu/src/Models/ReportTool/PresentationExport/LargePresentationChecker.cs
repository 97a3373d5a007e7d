using System.Linq;

using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;


namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool.PresentationExport
{
	/// <summary>
	/// Decides whether a report export would be too large, either by total plotted points or by
	/// series count on any single chart.
	/// </summary>
	public class LargePresentationChecker
	{
	    private const int LargeDataPointLimit = 1000000;

	    public bool IsLargeDataLimitExceeded(ReportEvaluation reportEvaluation, ReportToolSettingsModel settings)
	    {
	        var pointCount = 0;
	        // Items and settings are paired by index, so settings.Items must have at least as many
	        // entries as EvaluationItems.
	        for (int index = 0; index < reportEvaluation.EvaluationItems.Count; index++)
	        {
	            ReportEvaluationItemBase item = reportEvaluation.EvaluationItems[index];
	            ReportToolSettingItem itemSetting = settings.Items[index];

	            if (!itemSetting.IsNoneSelected())
	            {
	                pointCount += CountThumbnailPoints(itemSetting);

	                pointCount += CountChartPoints(item, itemSetting);
	            }

	            // Checked after every item so the scan stops as soon as the running total passes
	            // the limit, even for an unselected item.
	            if (pointCount > LargeDataPointLimit)
	            {
	                return true;
	            }
	        }

	        return false;
	    }

	    private static int CountThumbnailPoints(ReportToolSettingItem itemSettings)
	    {
	        var groups = itemSettings.Groups.Where(s => s.ThumbnailSettings.Selected).ToList();

	        // A group selected for both thumbnails and charts is counted twice, once here and once
	        // in CountChartPoints.
	        return groups.SelectMany(t => t.Group.Charts).SelectMany(c => c.Curves).Select(c => c.XValues.Count).Sum();
	    }

	    private static int CountChartPoints(ReportEvaluationItemBase item, ReportToolSettingItem itemSettings)
	    {
	        // Chart Group Curves
	        var points = itemSettings.Groups.Where(s => s.ChartSettings.Selected)
	            .SelectMany(g => g.Group.Charts)
	            .SelectMany(c => c.Curves)
	            .Select(c => c.XValues.Count)
	            .Sum();
	        return points;
	    }

	    /// <summary>
	    /// True as soon as any selected chart would carry more than 250 series; items with nothing
	    /// selected are skipped.
	    /// </summary>
	    public bool Is250SeriesLimitExceeded(ReportEvaluation reportEvaluation, ReportToolSettingsModel settings)
	    {
	        for (int index = 0; index < reportEvaluation.EvaluationItems.Count; index++)
	        {
	            ReportEvaluationItemBase item = reportEvaluation.EvaluationItems[index];
	            ReportToolSettingItem itemSettings = settings.Items[index];

	            if (itemSettings.IsNoneSelected())
	            {
	                continue;
	            }

	            if (CheckThumbnailSlides(itemSettings))
	            {
	                return true;
	            }

	            if (CheckChartSlides(item, itemSettings))
	            {
	                return true;
	            }
	        }

	        return false;
	    }

	    private static bool CheckChartSlides(ReportEvaluationItemBase item, ReportToolSettingItem itemSettings)
	    {
	        // Chart Group slides
	        bool isWellPlateLimitExceeded = itemSettings.Groups.Where(s => s.ChartSettings.Selected)
	                                  .Any(g => g.Group.Charts.Any(Is250SeriesExceeded));

	        if (isWellPlateLimitExceeded)
	        {
	            return true;
	        }

	        // OnOffRateAndKdCharts
	        var kineticsAffinityItem = item as ReportEvaluationItemKineticsAffinity;
	        // The on/off rate and Kd charts only exist on kinetics affinity items, so any other
	        // item type falls through to false.
	        if (itemSettings.HaveOnOffRateChart)
	        {
	            if (kineticsAffinityItem?.OnOffRateCurveGroup != null
	                && itemSettings.OnOffRateChart.Selected
	                && kineticsAffinityItem.OnOffRateCurveGroup.Charts.Any(Is250SeriesExceeded))
	            {
	                return true;
	            }
	        }

	        if (itemSettings.HaveKdChart)
	        {
	            if (kineticsAffinityItem?.KdCurveGroup != null
	                && itemSettings.KdChart.Selected
	                && kineticsAffinityItem.KdCurveGroup.Charts.Any(Is250SeriesExceeded))
	            {
	                return true;
	            }
	        }

	        return false;
	    }

	    private static bool CheckThumbnailSlides(ReportToolSettingItem itemSettings)
	    {
	        var groups = itemSettings.Groups.Where(s => s.ThumbnailSettings.Selected).ToList();

	        return groups.Any(c => c.Group.Charts.Any(Is250SeriesExceeded));
	    }

	    /// <summary>
	    /// Series are counted as drawn: shown boundary lines, fitted curves, then per-type extras.
	    /// For example, 200 curves, 30 with epitope binning and 25 with visible report points, plus
	    /// 0 fitted curves, gives 255 and exceeds the limit.
	    /// </summary>
	    internal static bool Is250SeriesExceeded(ReportChart chart)
	    {
	        var series = 0;
	        if (chart.BoundaryLinesVisible)
	        {
	            series += chart.BoundaryLines.Count;
	        }

	        series += chart.FittedCurves.Count;

	        switch (chart.ChartType)
	        {
	            case ReportChartType.Line:
	                var report_points = 0;

	                series += chart.Curves.Count;

	                // Curves with epitope binning add a second series on top of the curve itself.
	                series += chart.Curves.Count(c =>
	                {
	                    var run = c as ReportCurveRunSensorgram;
	                    return (run != null) && (run.EpitopeBinning != null);
	                });

	                report_points += chart.Curves.Count(c =>
	                {
	                    var run = c as ReportCurveRun;

	                    if (run != null)
	                    {
	                        if (run.IsReportPointsVisible || run.IsReportPointLabelsVisible)
	                        {
	                            // A curve counts as one extra series only when its report points
	                            // or labels are shown and it has at least one point.
	                            return (run.ReportPoints?.Count ?? 0) > 0;
	                        }
	                    }

	                    return false;
	                });

	                series += report_points;

	                break;

	            case ReportChartType.Scatter:
	                series += 2; // We certainly have event markers and steady state
	                // A well plate chart always adds this fixed 34 on top of its fitted curves and
	                // boundary lines, whatever its content.
	                series += 32;
	                break;
	        }
	        return series > 250;
	    }

	}
}
