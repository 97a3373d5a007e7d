/*
 * Copies chart view-model settings onto a ReportChart export object: large-chart and thumbnail
 * axis settings, system and custom captions, and the legend box. Each method either writes fields
 * of the ReportChart it is given or returns a new ReportAxisSetting or ReportLegendBox for the
 * caller to attach. The setters write separate fields, so callers create the chart first and then
 * apply whichever settings they need. Manual axis limits are carried over only when auto-scaling
 * is off; otherwise they are stored as NaN.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers
{
    // ReportExportServiceChartHelper provides the logic needed to create charts that should go in the report typically through
    // the CreateReportXXX methods. Various chart specifics like captions, and axis scaling are also handled.
    //
    // <seealso cref="ReportExportServiceThumbnailChartHelper" />
    internal static class ReportExportServiceChartHelper
    {
        #region Internal Methods

        /// <summary>
        /// Both axes go through the large-chart builder, with each axis view model's own Text and
        /// Unit as label and unit; a null axis view model makes this throw.
        /// </summary>
        internal static void SetAxisSettings(ChartSettingsViewModel chartSettingsViewModel, ReportChart reportChart)
        {
            var reportXAxisSetting = chartSettingsViewModel.XAxis;
            var reportYAxisSetting = chartSettingsViewModel.YAxis;

            reportChart.XAxisSetting = CreateReportAxisSettingLargeChart(reportXAxisSetting.Text, reportXAxisSetting.Unit, reportXAxisSetting);
            reportChart.YAxisSetting = CreateReportAxisSettingLargeChart(reportYAxisSetting.Text, reportYAxisSetting.Unit, reportYAxisSetting);
        }

        /// <summary>
        /// Manual limits come from axisScale.Scale only when IsAutoScale is false; with
        /// auto-scaling both limits become NaN and Scale is never read. Example: IsAutoScale false
        /// with Scale 0..100 gives MinimumManual 0 and MaximumManual 100. Tick labels are always
        /// Float.
        /// </summary>
        internal static ReportAxisSetting CreateReportAxisSettingLargeChart(string label, string unit, AxisScaleViewModel axisScale)
        {
            var isAutoScale = axisScale.IsAutoScale;

            return new ReportAxisSetting
            {
                Label = label,
                Unit = unit,
                IsMajorGridLinesShown = axisScale.IsMajorGridLinesShown,
                IsMinorGridLinesShown = axisScale.IsMinorGridLinesShown,
                IsLogarithmic = axisScale.IsLogarithmic,
                IsAutoScale = isAutoScale,
                MinimumManual = isAutoScale ? double.NaN : axisScale.Scale.Min,
                MaximumManual = isAutoScale ? double.NaN : axisScale.Scale.Max,
                TickLabelFormat = ReportAxisTickLabelFormat.Float
            };
        }

        /// <summary>
        /// Thumbnail axes carry no label, unit or grid lines. Auto-scaling is on only in Individual
        /// scale mode. In any other mode the limits come from CurrentMinMax(), which is called even
        /// when its values end up unused.
        /// </summary>
        internal static ReportAxisSetting CreateReportAxisSettingThumbnail(ThumbnailAxisSettingsViewModel thumbnailAxisSettings)
        {
            var pointMinMax = thumbnailAxisSettings.CurrentMinMax();
            var isAutoScale = thumbnailAxisSettings.ScaleMode == ScaleMode.Individual;

            return new ReportAxisSetting
            {
                Label = null,
                Unit = null,
                IsMajorGridLinesShown = false,
                IsMinorGridLinesShown = false,
                IsLogarithmic = thumbnailAxisSettings.IsLogarithmicScale,
                IsAutoScale = isAutoScale,
                MinimumManual = isAutoScale ? double.NaN : pointMinMax.MinimumValue,
                MaximumManual = isAutoScale ? double.NaN : pointMinMax.MaximumValue,
                TickLabelFormat = ReportAxisTickLabelFormat.Float
            };
        }

        /// <summary>
        /// System and custom captions are stored side by side with separate visibility flags, so
        /// both can be present while either one is hidden.
        /// </summary>
        internal static void SetChartCaptions(ChartCaptionModel chartCaptionModel, string chartSystemCaption, ReportChart reportChart)
        {
            reportChart.ChartCaption = chartSystemCaption;
            reportChart.ChartCaptionVisible = chartCaptionModel.IsSystemCaptionShown;
            reportChart.CustomChartCaption = chartCaptionModel.CustomCaption;
            reportChart.CustomChartCaptionVisible = chartCaptionModel.IsCustomCaptionShown;
        }

        /// <summary>
        /// Applies the same caption fields as the shorter overload, then adds the thumbnail
        /// caption.
        /// </summary>
        internal static void SetChartCaptions(ChartCaptionModel chartCaptionModel, string chartSystemCaption, string thumbnailCaption, ReportChart reportChart)
        {
            SetChartCaptions(chartCaptionModel, chartSystemCaption, reportChart);
            reportChart.ThumbnailCaption = thumbnailCaption;
        }

        internal static void SetLegendBox(LegendViewModel legends, ReportLegendBoxPlacement legendBoxPlacement, ReportChart reportChart)
        {
            reportChart.LegendBox = GetLegendBox(legends);
            reportChart.LegendBoxPlacement = legendBoxPlacement;
        }

        /// <summary>
        /// Builds one ReportLegend per legend item, in item order. Each legend is keyed by
        /// LegendItem.GetKey and stores its color as the color's ToString text. An empty item list
        /// yields a box that holds only the title.
        /// </summary>
        internal static ReportLegendBox GetLegendBox(LegendViewModel legends)
        {
            var legendBox = new ReportLegendBox {Title = legends.Title};

            foreach (var legend in legends.LegendItems)
            {
                var legends2 = new ReportLegend
                {
                    Key = LegendItem.GetKey(legend),
                    Text = legend.Text,
                    ColorRgb = legend.Color.ToString()
                };

                legendBox.Legends.Add(legends2);
            }
            return legendBox;
        }

        #endregion
    }
}
