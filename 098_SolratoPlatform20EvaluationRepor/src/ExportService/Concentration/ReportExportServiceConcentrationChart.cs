/*
 * Builds the scatter-chart descriptions that a concentration evaluation contributes to an exported
 * report: one each for samples, control samples and calibration. Each factory creates a
 * ReportChart with a fixed type and key. It then passes the matching settings view model, caption
 * model, thumbnail view model, legend and thumbnail caption to one shared routine. That routine
 * fills in the captions, the four axis settings and the legend box, in that order. Axis values are
 * copied from the full-size and thumbnail chart axes, and manual limits are blanked out as NaN
 * whenever an axis autoscales.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Concentration
{
    /// <summary>
    /// Stateless helpers; every chart is assembled only from the view models and models passed in,
    /// so calls can come in any order.
    /// </summary>
    internal static class ReportExportServiceConcentrationChart
    {
        /// <summary>
        /// The sample legend is built from the given thumbnail group, unlike the control sample
        /// legend, which needs no group.
        /// </summary>
        internal static ReportChart CreateSampleChart(ConcentrationViewModel concentrationViewModel,
                                               ConcentrationModel concentrationModel,
                                               ConcentrationThumbnailViewModel thumbnailGroupViewModel,
                                               ConcentrationThumbnailGroupModel thumbnailGroup)
        {
            var result = new ReportChart
                {
                    ChartType = ReportChartType.Scatter,
                    ChartKey = "Sample"
                };

            // All five inputs come from the sample branch of the dashboard and model; mixing
            // branches would give a chart whose caption and axes disagree.
            SetChartAxisAndLegendAndCaption(concentrationViewModel.DashboardPlotsViewModel.SampleChartSettingsViewModel.SettingsViewModel,
                                            concentrationModel.SampleChart.Caption,
                                            thumbnailGroupViewModel.Samples,
                                            concentrationViewModel.DashboardPlotsViewModel.SampleChart.CreateLegendViewModel(thumbnailGroup),
                                            ConcentrationThumbnailViewModel.SamplesTextStatic,
                                            result);
            return result;
        }

        /// <summary>
        /// Same shape as the sample chart, but the legend is created without a thumbnail group and
        /// the thumbnail caption is a fixed static text.
        /// </summary>
        internal static ReportChart CreateControlSampleChart(ConcentrationViewModel concentrationViewModel,
                                                      ConcentrationModel concentrationModel,
                                                      ConcentrationThumbnailViewModel thumbnailGroupViewModel)
        {
            var result = new ReportChart
            {
                ChartType = ReportChartType.Scatter,
                ChartKey = "ControlSample"
            };

            SetChartAxisAndLegendAndCaption(concentrationViewModel.DashboardPlotsViewModel.ControlSampleChartSettingsViewModel.SettingsViewModel,
                                            concentrationModel.ControlSampleChart.Caption,
                                            thumbnailGroupViewModel.ControlSamples,
                                            concentrationViewModel.DashboardPlotsViewModel.ControlSampleChart.CreateLegendViewModel(),
                                            ConcentrationThumbnailViewModel.ControlSamplesTextStatic,
                                            result);
            return result;
        }

        /// <summary>
        /// The calibration legend comes from the shared calibration-or-trend chart view model.
        /// </summary>
        internal static ReportChart CreateCalibrationChart(ConcentrationViewModel concentrationViewModel,
                                               ConcentrationModel concentrationModel,
                                               ConcentrationThumbnailViewModel thumbnailGroupViewModel,
                                               ConcentrationThumbnailGroupModel thumbnailGroup)
        {
            var result = new ReportChart
                {
                    ChartType = ReportChartType.Scatter,
                    ChartKey = "Calibration"
                };
            SetChartAxisAndLegendAndCaption(concentrationViewModel.DashboardPlotsViewModel.CalibrationChartSettingsViewModel.SettingsViewModel,
                                            concentrationModel.CalibrationChart.Caption,
                                            thumbnailGroupViewModel.Calibration,
                                            concentrationViewModel.DashboardPlotsViewModel.CalibrationOrTrendChart.CreateLegendViewModel(thumbnailGroup),
                                            ConcentrationThumbnailViewModel.GetCalibrationText(concentrationModel.CalibrationCurveType),                                            
                                            result);
            return result;
        }

        /// <summary>
        /// Central routine used by all three factories; it writes everything into reportChart in
        /// place and returns nothing.
        /// </summary>
        private static void SetChartAxisAndLegendAndCaption(ChartSettingsViewModel chartSettingsViewModel,
                                                            ChartCaptionModel chartCaptionModel,
                                                            EvaluationManagement.Thumbnails.ViewModels.ThumbnailChartViewModel thumbnailChartViewModel,
                                                            LegendViewModel legend,
                                                            string thumbnailCaption,
                                                            ReportChart reportChart)
        {
            SetCaption(chartCaptionModel, thumbnailCaption, reportChart);
            SetAxisSettings(chartSettingsViewModel, thumbnailChartViewModel, reportChart);
            SetLegend(chartSettingsViewModel, legend, reportChart);
        }

        /// <summary>
        /// The legend placement is converted into the report's own placement enum before the box is
        /// set through the chart helper.
        /// </summary>
        private static void SetLegend(ChartSettingsViewModel chartSettingsViewModel, LegendViewModel legend, ReportChart reportChart)
        {
            var reportLegendBoxPlacement = EnumHelper.MapByName<ReportLegendBoxPlacement>(chartSettingsViewModel.LegendPlacement);
            ReportExportServiceChartHelper.SetLegendBox(legend, reportLegendBoxPlacement, reportChart);
        }

        private static void SetCaption(ChartCaptionModel chartCaptionModel, string thumbnailCaption, ReportChart reportChart)
        {
            // The system caption is read from the caption model and passed alongside the model
            // itself, so the helper receives both.
            var systemCaption = chartCaptionModel.SystemCaption;
            ReportExportServiceChartHelper.SetChartCaptions(chartCaptionModel, systemCaption, thumbnailCaption, reportChart);
        }

        private static void SetAxisSettings(ChartSettingsViewModel chartSettingsViewModel,
                                            EvaluationManagement.Thumbnails.ViewModels.ThumbnailChartViewModel thumbnailChartSettingsViewModel,
                                            ReportChart reportChart)
        {
            // Main-chart axes come from the settings view model, while the thumbnail axes come
            // from the separate thumbnail chart view model.
            reportChart.XAxisSetting = CreateAxisSettings(chartSettingsViewModel.XAxis);
            reportChart.YAxisSetting = CreateAxisSettings(chartSettingsViewModel.YAxis);
            reportChart.XAxisSettingThumbnail = CreateAxisSettings(thumbnailChartSettingsViewModel.XAxis);
            reportChart.YAxisSettingThumbnail = CreateAxisSettings(thumbnailChartSettingsViewModel.YAxis);
        }

        /// <summary>
        /// Copies one axis into a report DTO. When IsAutoScale is true, both manual limits become
        /// NaN whatever ManualMinMax holds. When it is false with ManualMinMax (0, 100),
        /// MinimumManual is 0 and MaximumManual is 100. Tick labels are Integer only when the tick
        /// provider uses integer ticks only; otherwise they are Scientific.
        /// </summary>
        private static ReportAxisSetting CreateAxisSettings(IChartAxis viewModel)
        {
            return new ReportAxisSetting
            {
                 IsAutoScale = viewModel.IsAutoScale,
                 IsLogarithmic = viewModel.IsLogarithmic,
                 IsMajorGridLinesShown = viewModel.IsMajorGridLinesShown,
                 IsMinorGridLinesShown = viewModel.IsMinorGridLinesShown,
                 Label = viewModel.Text,
                 Unit = viewModel.Unit,
                 MaximumManual = viewModel.IsAutoScale ? double.NaN : viewModel.ManualMinMax.Max,
                 MinimumManual = viewModel.IsAutoScale ? double.NaN : viewModel.ManualMinMax.Min,
                 TickLabelFormat = viewModel.MajorTickLabelProvider.UseIntegerTicksOnly ? ReportAxisTickLabelFormat.Integer : ReportAxisTickLabelFormat.Scientific,
            };
        }
    }
}
