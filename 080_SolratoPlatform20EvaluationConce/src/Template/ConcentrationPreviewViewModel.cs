/*
 * Shows a concentration evaluation template as a preview table of titled sections, as an item in
 * the evaluation-method list. The constructor builds the whole table once from the template model
 * and hands it to the rows factory, so Rows is fixed after construction. The table gathers general
 * GUI settings, dashboard layout, calibration settings, column and sorting choices, injection,
 * filter and thumbnail settings, the three concentration chart previews, and the sensorgram
 * caption and alignments. Options are offered only when the preview is not read-only.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.GuiState;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Template;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Template
{
    public class ConcentrationPreviewViewModel : EvaluationMethodItemViewModel, IPreviewTableViewModel
    {
        private ConcentrationTemplateModel Model { get; }
        public IEnumerable<IPreviewDataGridRow> Rows { get; }
        public override bool HasOptions => !IsReadOnly;
        private bool IsReadOnly { get; }

        /// <summary>
        /// The base call runs before the body, so the null check has to happen inside its argument
        /// list; without it, model.Id would fail with a NullReferenceException instead of
        /// ArgumentNullException. Arguments are evaluated left to right, so model.Name is read only
        /// after the check.
        /// </summary>
        public ConcentrationPreviewViewModel(ConcentrationTemplateModel model, Action isIncludedChangedAction, bool isReadOnly,
            PreviewDataGridRowsFactory previewDataGridRowsFactory, IEvaluationMethodItemViewModelCallback callback)
            : base(PassThroughNonNull(model).Id, model.Name, MethodItemType.Concentration, null, isIncludedChangedAction, callback)
        {
            Model = model;
            // CreateTable reads Model, so Model must be assigned before this line.
            Rows = previewDataGridRowsFactory.CreateDataGridRows(CreateTable());
            IsReadOnly = isReadOnly;
        }

        /// <summary>
        /// Returns its argument so the check can be placed inside the base-constructor argument
        /// list.
        /// </summary>
        private static ConcentrationTemplateModel PassThroughNonNull(ConcentrationTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            return model;
        }

        private PreviewTable CreateTable()
        {
            // Only MeasuredValueType.Slope counts as slope; every other value, RelativeResponse
            // included, gives false.
            var isSlope = Model.MeasuredValueType == MeasuredValueType.Slope;
            var columnModel = new ColumnsPreviewViewModel(Model.Columns, isSlope,
                new ConcentrationCurveSourceTemplateModelDisplayNames());
            // Calibration and sample graphs show both axis log-scale settings; the control sample graph gets
            // an empty list and shows neither.
            var availableSettings = new[] {ChartSettingsPreviewAvailableType.LogX, ChartSettingsPreviewAvailableType.LogY};
            // The title gets " (Shown first)" only for the active template; for example, an active
            // template named "Assay" is titled "Assay (Shown first)". Several rows use two-way
            // tests: any measured value type other than RelativeResponse is shown as "Slope", any
            // expression type other than FourParameter as "Linear", and a missing report point as
            // "(None)".
            return new PreviewTable(Model.Name + (Model.IsActive ? " (Shown first)" : string.Empty),
                new PreviewSection("General settings",
                    new PreviewRow("Show excluded data", Model.GuiState.IsExcludedDataShown),
                    new PreviewRow("Show curve markers", Model.GuiState.IsCurveMarkersShown),
                    new PreviewRow("Grouping mode", ToText(Model.GroupingMode)),
                    new PreviewRow("Settings visible", Model.GuiState.IsSettingsVisible)),
                DashboardPreviewSectionFactory.CreateSection(ConcentrationGuiStateModel.DefaultOrderDashboardIdentifiers(), Model.GuiState.DashboardElementGuiStates, new DashboardDisplayNames()),
                new PreviewSection("Calibration settings",
                    new PreviewRow("Report point", Model.SelectedReportPoint?.Name ?? "(None)"),
                    new PreviewRow("Response type", Model.MeasuredValueType == MeasuredValueType.RelativeResponse ? "Relative" : "Slope"),
                    new PreviewRow("Calibration curve", ToText(Model.CalibrationCurveType)),
                    new PreviewRow("Fitting function", Model.CalibrationExpressionType == CalibrationExpressionType.FourParameter ? "4 parameter" : "Linear")),
                columnModel.CreateSection(),
                columnModel.CreateSortingSection(),
                new VariableAndResponseInjectionsPreviewViewModel(Model.VariableAndResponseInjections, false).CreateSection(),
                new CurveFilterPreviewViewModel(Model.CurveFilter).CreateSection(),
                new ThumbnailSettingsPreviewViewModel(Model.ThumbnailSettings, null).CreateSection(),
                new ConcentrationChartPreviewViewModel(Model.CalibrationChartSettings, "Calibration graph", isSlope).CreateSection(availableSettings),
                new ConcentrationChartPreviewViewModel(Model.ControlSampleChartSettings, "Control sample graph", isSlope).CreateSection(Array.Empty<ChartSettingsPreviewAvailableType>()),
                new ConcentrationChartPreviewViewModel(Model.SampleChartSettings, "Sample graph", isSlope).CreateSection(availableSettings),
                new ChartCaptionPreviewViewModel(Model.SensorgramChart.SensorgramChartSettingsModel.ChartCaptionModel, "Sensorgram chart", false).CreateSection(),
                new AlignmentsPreviewViewModel(Model.SensorgramChart.AlignmentsModel).CreateSection(string.Empty, false));
        }

        /// <summary>
        /// Any mode other than Serial is shown with the parallel text.
        /// </summary>
        private static string ToText(ConcentrationGroupingMode groupingMode)
        {
            return groupingMode == ConcentrationGroupingMode.Serial ? ConcentrationGroupingViewModel.SerialGroupingModeText : ConcentrationGroupingViewModel.ParallelGroupingModeText;
        }

        /// <summary>
        /// Unlisted values throw ArgumentOutOfRangeException, so a calibration curve type without a
        /// label here makes the constructor fail.
        /// </summary>
        private static string ToText(CalibrationCurveType calibrationCurveType)
        {
            switch (calibrationCurveType)
            {
                case CalibrationCurveType.Preceding:
                    return "Preceding";
                case CalibrationCurveType.Average:
                    return "Average";
                case CalibrationCurveType.Trends:
                    return "Calibration trends";
                default:
                    throw new ArgumentOutOfRangeException(nameof(calibrationCurveType), calibrationCurveType, null);
            }
        }
    }
}
