/*
 * Holds one chart of a report: its type and key, plotted and fitted curves, axis settings for the
 * main, right and thumbnail views, caption and legend options, thumbnail status, and boundary
 * lines. The class has no serialization attributes and no logic beyond its construction defaults.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public class ReportChart
    {
        /// <summary>
        /// Starts with empty curve, fitted curve and boundary lists and the legend hidden, so
        /// callers can add items at once. Axis settings, LegendBox and captions stay null until
        /// assigned.
        /// </summary>
        public ReportChart()
        {
            Curves = new List<ReportCurve>();
            FittedCurves = new List<ReportCurve>();
            LegendBoxPlacement = ReportLegendBoxPlacement.Hidden;
            BoundaryLines = new List<ReportChartBoundary>();
        }

        public ReportChartType ChartType { get; set; }

        public string ChartKey { get; set; }
        
        public List<ReportCurve> Curves { get; set; }

        public List<ReportCurve> FittedCurves { get; set; }

        public ReportAxisSetting XAxisSetting { get; set; }

        public ReportAxisSetting YAxisSetting { get; set; }

        public ReportAxisSetting YRightAxisSetting { get; set; }

        public bool YRightAxisIsActive { get; set; }

        public ReportAxisSetting XAxisSettingThumbnail { get; set; }

        public ReportAxisSetting YAxisSettingThumbnail { get; set; }

        public string ChartCaption { get; set; }

        public bool UseAsThumbnailOnly { get; set; }

        public bool ChartCaptionVisible { get; set; }

        public string CustomChartCaption { get; set; }

        public bool CustomChartCaptionVisible { get; set; }

        public ReportLegendBoxPlacement LegendBoxPlacement { get; set; }

        public ReportLegendBox LegendBox { get; set; }

        public string ThumbnailCaption { get; set; }

        public ReportThumbnailCaptionDetailed ThumbnailCaptionDetailed { get; set; }

        public ReportResultStatusType ThumbnailResultStatus { get; set; }

        public List<ReportChartBoundary> BoundaryLines { get; set; }

        public bool BoundaryLinesVisible { get; set; }
    }
}
