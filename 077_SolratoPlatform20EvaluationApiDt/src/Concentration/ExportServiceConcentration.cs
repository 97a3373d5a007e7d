/*
 * Builds the API export item for one concentration evaluation, along with the scatter-chart
 * objects that describe its sample, control-sample and calibration plots. ExportEvaluation creates
 * the item and registers it on the shared EvaluationData. It then fills in the
 * concentration-specific and selection settings and merges the results of the table, curve and
 * parameter-table exports into one result. For the whole run, the marker model's
 * IsCurveMarkersFromGlobalAssignment flag is held true, and a finally block resets it. Each chart
 * method builds a Chart with a fixed ChartKey, then applies caption, main and thumbnail axis
 * settings, legend and data-label selection, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Concentration;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables;
using EvaluationItemType = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems.EvaluationItemType;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Concentration
{
    #region ExportServiceConcentration

    internal class ExportServiceConcentration : ExportServiceEvaluationItemBase
    {
        internal static EvaluationExportResult ExportEvaluation(string itemName,
            ConcentrationViewModel concentrationViewModel, EvaluationData evaluationData, bool isExcludeChartData)
        {
            try
            {
                // Returns a failed result before anything is created. Because this check sits
                // inside the try, the finally block still resets the marker flag to false on this
                // path.
                if (evaluationData == null)
                {
                    return new EvaluationExportResult() { IsSuccess = false };
                }

                // The pending-update state is read before the marker flag changes, and it is
                // handed to the factory as the item's updated-background indicator.
                var isAnyUpdatedBackround = concentrationViewModel.HasPendingResultUpdates;
                // Set before the item is created and before all three sub-exports, so every step
                // below runs with the flag true; the finally block restores false whether the
                // method returns or throws.
                concentrationViewModel.Model.MarkerModel.IsCurveMarkersFromGlobalAssignment = true;
                var apiEvaluationItem = EvaluationItemFactory.CreateEvaluationItem(EvaluationItemType.Concentration, itemName,
                    concentrationViewModel.Model.IsGxPPublishedProcedure, isAnyUpdatedBackround);
                // The item is registered on evaluationData before its settings, tables and curves
                // are filled. If a later step throws, the partly filled item therefore remains in
                // evaluationData.
                evaluationData.AddEvalItem(apiEvaluationItem);

                // AddSettings writes only the type-specific concentration settings. The item's
                // general Settings are assigned separately, from the control-marker-assignment
                // view model.
                AddSettings(concentrationViewModel, apiEvaluationItem);
                apiEvaluationItem.Settings =
                    ExportServiceSelectionSettingsHelper.GetSelectionSettings(concentrationViewModel.DashboardPlotsViewModel.
                        ControlMarkerAssignmentViewModel);

                // The list initializer calls the table, curve and parameter-table exports in that
                // order, and all of them finish before CombineResults merges their results under
                // itemName. Only the curve export receives isExcludeChartData.
                return EvaluationExportResult.CombineResults(new List<EvaluationExportResult>()
                {
                    ExportServiceConcentrationTable.AddTable(apiEvaluationItem, concentrationViewModel),
                    ExportServiceConcentrationCurve.AddCurveData(apiEvaluationItem,
                    concentrationViewModel, isExcludeChartData),
                    ExportServiceConcentrationParameterTable.AddParameterTable(apiEvaluationItem,
                    concentrationViewModel)
                }, itemName);
            }
            finally
            {
                // Runs on every exit path, including exceptions from the factory or any
                // sub-export, so the flag never stays true after an export.
                concentrationViewModel.Model.MarkerModel.IsCurveMarkersFromGlobalAssignment = false;
            }
        }

        /// <summary>
        /// Replaces the whole concentration Settings object, so values set there earlier are lost.
        /// The injection assignment carries only UseVariableInformationFrom, and the grouping mode
        /// is converted with EnumDataConverter.
        /// </summary>
        private static void AddSettings(ConcentrationViewModel viewModel, EvaluationItem evalItem)
        {
            evalItem.EvaluationItemTypeSpecific.Concentration.Settings = new ConcentrationSettings()
            {
                DataGrouping = new ConcentrationDataGrouping()
                {
                    DataGroupingMode = EnumDataConverter.ToEnumData(viewModel.Model.GroupingMode)
                },
                InjectionAssignment = new Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.InjectionAssignmentVariableOnly
                { UseVariableInformationFrom = ExportServiceInjectAssignmentHelper.GetUseVariableInformationFrom(viewModel.InjectionsViewModel) },
                CalibrationSettings = ExportServiceConcentrationCalibrationSettingsHelper.GetCalibrationSettings(viewModel.CalibrationSettingsViewModel)
            };
        }
    }

    #endregion

    #region ExportServiceConcentrationChart

    /// <summary>
    /// All three charts are scatter charts. They differ in ChartKey, settings view model, caption
    /// model, thumbnail chart, legend source and thumbnail caption text.
    /// </summary>
    internal static class ExportServiceConcentrationChart
    {
        internal static Chart CreateSampleChart(ConcentrationViewModel concentrationViewModel,
                ConcentrationModel concentrationModel, ConcentrationThumbnailViewModel thumbnailGroupViewModel, ConcentrationThumbnailGroupModel thumbnailGroup)
        {
            var chart = new Chart()
            {
                DisplayProperties = { ChartType = EnumDataConverter.ToEnumData(ChartType.Scatter), ChartKey = "Sample" }
            };

            // The sample legend is created for the given thumbnail group. The control-sample
            // legend below is created without a group.
            SetChartAxisAndLegendAndCaption(concentrationViewModel.DashboardPlotsViewModel.SampleChartSettingsViewModel.SettingsViewModel,
                concentrationModel.SampleChart.Caption, thumbnailGroupViewModel.Samples, concentrationViewModel.DashboardThumbnailsViewModel.ThumbnailSettings,
                concentrationViewModel.DashboardPlotsViewModel.SampleChart.CreateLegendViewModel(thumbnailGroup), ConcentrationThumbnailViewModel.SamplesTextStatic, chart);
            SetDataLabelContentSelection(concentrationViewModel, concentrationModel.SampleChart.DataLabels, chart);

            return chart;
        }

        internal static Chart CreateControlSampleChart(ConcentrationViewModel concentrationViewModel,
                ConcentrationModel concentrationModel, ConcentrationThumbnailViewModel thumbnailGroupViewModel)
        {
            var chart = new Chart()
            {
                DisplayProperties = { ChartType = EnumDataConverter.ToEnumData(ChartType.Scatter), ChartKey = "ControlSample" }
            };

            SetChartAxisAndLegendAndCaption(concentrationViewModel.DashboardPlotsViewModel.ControlSampleChartSettingsViewModel.SettingsViewModel,
                concentrationModel.ControlSampleChart.Caption, thumbnailGroupViewModel.ControlSamples, concentrationViewModel.DashboardThumbnailsViewModel.ThumbnailSettings,
                concentrationViewModel.DashboardPlotsViewModel.ControlSampleChart.CreateLegendViewModel(), ConcentrationThumbnailViewModel.ControlSamplesTextStatic, chart);
            SetDataLabelContentSelection(concentrationViewModel, concentrationModel.ControlSampleChart.DataLabels, chart);

            return chart;
        }

        internal static Chart CreateCalibrationChart(ConcentrationViewModel concentrationViewModel,
                ConcentrationModel concentrationModel, ConcentrationThumbnailViewModel thumbnailGroupViewModel, ConcentrationThumbnailGroupModel thumbnailGroup)
        {
            var chart = new Chart()
            {
                DisplayProperties = { ChartType = EnumDataConverter.ToEnumData(ChartType.Scatter), ChartKey = "Calibration" }
            };

            // The calibration chart takes its legend from CalibrationOrTrendChart. Its thumbnail
            // caption text depends on the model's calibration curve type.
            SetChartAxisAndLegendAndCaption(concentrationViewModel.DashboardPlotsViewModel.CalibrationChartSettingsViewModel.SettingsViewModel,
                concentrationModel.CalibrationChart.Caption, thumbnailGroupViewModel.Calibration, concentrationViewModel.DashboardThumbnailsViewModel.ThumbnailSettings,
                concentrationViewModel.DashboardPlotsViewModel.CalibrationOrTrendChart.CreateLegendViewModel(thumbnailGroup), ConcentrationThumbnailViewModel.GetCalibrationText(
                    concentrationModel.CalibrationCurveType), chart);
            SetDataLabelContentSelection(concentrationViewModel, concentrationModel.CalibrationChart.DataLabels, chart);

            return chart;
        }

        /// <summary>
        /// Applies caption first, then axes, then legend. Each step writes its own part of
        /// chart.DisplayProperties.
        /// </summary>
        private static void SetChartAxisAndLegendAndCaption(ChartSettingsViewModel chartSettingsViewModel, ChartCaptionModel chartCaptionModel, ThumbnailChartViewModel thumbnailChartViewModel,
            ConcentrationThumbnailSettingsViewModel thumbnailSettingsViewModel, LegendViewModel legend, string thumbnailCaption, Chart chart)
        {
            SetCaption(chartCaptionModel, thumbnailCaption, chart);
            SetAxisSettings(chartSettingsViewModel, thumbnailSettingsViewModel, thumbnailChartViewModel, chart);
            SetLegend(chartSettingsViewModel, legend, chart);
        }

        private static void SetLegend(ChartSettingsViewModel chartSettingsViewModel, LegendViewModel legend, Chart chart)
        {
            // The view model's legend placement is translated to LegendBoxPlacement by matching
            // enum member names.
            var legendBoxPlacement = EnumHelper.MapByName<LegendBoxPlacement>(chartSettingsViewModel.LegendPlacement);
            ExportServiceChartHelper.SetLegendBox(legend, legendBoxPlacement, chart);
        }

        private static void SetCaption(ChartCaptionModel chartCaptionModel, string thumbnailCaption, Chart chart)
        {
            // The system caption is read from the caption model and passed to the helper alongside
            // that same model.
            string systemCaption =
                chartCaptionModel.SystemCaption;

            ExportServiceChartHelper.SetChartCaptions(chartCaptionModel, systemCaption, thumbnailCaption, chart);
        }

        private static void SetAxisSettings(ChartSettingsViewModel chartSettingsViewModel,
                ConcentrationThumbnailSettingsViewModel thumbnailSettingsViewModel,
                ThumbnailChartViewModel thumbnailChartSettingsViewModel, Chart chart)
        {
            // The main-chart axes come from the chart settings view model. The thumbnail axes come
            // from the thumbnail chart view model, with scale modes taken from the thumbnail
            // settings.
            chart.DisplayProperties.XAxisSetting = CreateChartAxisSettings(
                chartSettingsViewModel.XAxis);
            chart.DisplayProperties.YAxisSetting = CreateChartAxisSettings(
                chartSettingsViewModel.YAxis);
            chart.DisplayProperties.Thumbnail.XAxisSetting = CreateThumbnailAxisSettings(
                thumbnailChartSettingsViewModel.XAxis, thumbnailSettingsViewModel.XScaleMode);
            chart.DisplayProperties.Thumbnail.YAxisSetting = CreateThumbnailAxisSettings(
                thumbnailChartSettingsViewModel.YAxis, thumbnailSettingsViewModel.YScaleMode);
        }

        private static AxisSetting CreateChartAxisSettings(AxisScaleViewModel axis)
        {
            // The main-chart scaling mode is mapped to AxisScaleMode by enum member name.
            // Thumbnail axes use the switch in GetThumbnailAxisScaleMode instead.
            var axisScaleMode = EnumHelper.MapByName<AxisScaleMode>(axis.ScalingMode);

            return CreateAxisSettings(axis, axisScaleMode);
        }

        private static AxisSetting CreateThumbnailAxisSettings(IChartAxis axis,
                ScaleMode scaleMode)
        {
            return CreateAxisSettings(axis, GetThumbnailAxisScaleMode(scaleMode));
        }

        private static AxisScaleMode GetThumbnailAxisScaleMode(ScaleMode scaleMode)
        {
            // Individual maps to ThumbnailsIndividual and Same maps to ThumbnailsSame. Manual or
            // any other value throws ArgumentOutOfRangeException, which aborts the chart creation
            // that called it.
            switch (scaleMode)
            {
                case ScaleMode.Individual:
                    return AxisScaleMode.ThumbnailsIndividual;

                case ScaleMode.Same:
                    return AxisScaleMode.ThumbnailsSame;

                case ScaleMode.Manual:
                    throw new ArgumentOutOfRangeException("scaleMode", scaleMode,
                        "The Manual axis scale is not supported for Concentration thumbnails.");

                default: throw new ArgumentOutOfRangeException("scaleMode", scaleMode, null);
            }
        }

        private static AxisSetting CreateAxisSettings(IChartAxis axis, AxisScaleMode axisScaleMode)
        {
            // When auto-scaling is on, both manual limits are exported as NaN regardless of
            // ManualMinMax. For example, a range of 0..10 gives NaN and NaN with IsAutoScale true,
            // but Max 10 and Min 0 with it false. The tick format is Integer only when
            // UseIntegerTicksOnly is set, otherwise Float.
            bool isAutoScale = axis.IsAutoScale;

            return new AxisSetting()
            {
                IsAutoScale = isAutoScale,
                AxisScaleMode = EnumDataConverter.ToEnumData(axisScaleMode),
                IsLogarithmic = axis.IsLogarithmic,
                IsMajorGridLinesShown = axis.IsMajorGridLinesShown,
                IsMinorGridLinesShown = axis.IsMinorGridLinesShown,
                Label = axis.Text,
                Unit = axis.Unit,
                MaximumManual = DoubleBase64Factory.CreateDoubleBase64(isAutoScale ? Double.NaN : axis.ManualMinMax.Max),
                MinimumManual = DoubleBase64Factory.CreateDoubleBase64(isAutoScale ? Double.NaN : axis.ManualMinMax.Min),
                TickLabelFormat = axis.MajorTickLabelProvider.UseIntegerTicksOnly ? EnumDataConverter.ToEnumData(AxisTickLabelFormat.Integer) : EnumDataConverter.ToEnumData(AxisTickLabelFormat.Float)
            };
        }

        private static void SetDataLabelContentSelection(ConcentrationViewModel concentrationViewModel,
                DataLabelsModel dataLabelsModel, Chart chart)
        {
            // With no selected data label, DataLabelContentSelection is left as the new Chart had
            // it. Otherwise the label text is looked up from the selection's Source through column
            // display names built from the model.
            if (dataLabelsModel.Selected != null)
            {
                var columnDisplayNames = new ConcentrationColumnDisplayNames(concentrationViewModel.Model);
                chart.DisplayProperties.DataLabelContentSelection =
                    columnDisplayNames.FindDataLabelsText(dataLabelsModel.Selected.Source);
            }
        }
    }

    #endregion
}
