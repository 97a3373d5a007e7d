/*
 * Builds a read-only preview of a saved plot template for an evaluation method list. The
 * constructor checks the template, stores it, then passes the PreviewTable from CreateTable to the
 * supplied factory to get data grid rows. Those rows are built once and are not rebuilt if the
 * template changes later. CreateTable assembles titled sections from the template's parts in a
 * fixed order and hands each part to its own preview view model. The private helpers add chart
 * settings, right-axis rows and grouping mode text, and options are offered only when the preview
 * isn't read-only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.Template;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.GuiState;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Template
{
    public class PlotPreviewViewModel : EvaluationMethodItemViewModel, IPreviewTableViewModel
    {
        #region Properties

        private PlotTemplateModel Model { get; }

        public IEnumerable<IPreviewDataGridRow> Rows { get; }

        public override bool HasOptions => !IsReadOnly;
        private bool IsReadOnly { get; }
        #endregion

        #region Construction
        /// <summary>
        /// PassThroughNonNull runs as the first base argument, so a null model throws
        /// ArgumentNullException before model.Name is read for the next argument.
        /// </summary>
        public PlotPreviewViewModel(PlotTemplateModel model,
            IReadOnlyCollection<EvaluationMethodGroupViewModel> groups,
            Action isIncludedChangedAction,
            bool isReadOnly,
            PreviewDataGridRowsFactory previewDataGridRowsFactory,
            IEvaluationMethodItemViewModelCallback callback)
            : base(PassThroughNonNull(model).Id, model.Name, MethodItemType.Plot, groups, isIncludedChangedAction, callback)
        {
            // Model must be assigned before CreateTable is called on the next line, because the
            // whole table is read from it.
            Model = model;
            Rows = previewDataGridRowsFactory.CreateDataGridRows(CreateTable());
            IsReadOnly = isReadOnly;
        }

        private static PlotTemplateModel PassThroughNonNull(PlotTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            return model;
        }
        #endregion

        private PreviewTable CreateTable()
        {
            // The title adds " (Shown first)" to the template name when the template is active, so
            // an active template named Kinetics is titled "Kinetics (Shown first)". The sections
            // passed here come first, in this order, before any section added below.
            var table = new PreviewTable($"{Model.Name}{(Model.IsActive ? " (Shown first)" : String.Empty)}", new PreviewSection("General settings",
                    new PreviewRow("Show excluded data", Model.GuiState.IsExcludedDataShown),
                    new PreviewRow("Show curve markers", Model.GuiState.IsCurveMarkersShown),
                    new PreviewRow("Grouping mode", ToText(Model.GroupingMode)),
                    new PreviewRow("Settings visible", Model.GuiState.IsSettingsVisible)),
                DashboardPreviewSectionFactory.CreateSection(PlotGuiStateModel.DefaultOrderDashboardIdentifiers(), Model.GuiState.DashboardElementGuiStates, new DashboardDisplayNames()),
                new ColumnsPreviewViewModel(Model.ColumnsModel).CreateSection(),
                new ColumnsPreviewViewModel(Model.ColumnsModel).CreateSortingSection(),
                new VariableAndResponseInjectionsPreviewViewModel(Model.VariableAndResponseInjections, false).CreateSection(),
                new CurveFilterPreviewViewModel(Model.CurveFilterModel).CreateSection(),
                new GroupingPreviewViewModel(Model.GroupingModel, Model.VariableAndResponseInjections).CreateSection(),
                new ThumbnailSettingsPreviewViewModel(Model.ThumbnailSettings, null).CreateSection()
                );

            // Channel-by-channel grouping gets its own axis section layout, and every other
            // grouping mode uses the standard axis sections.
            if (Model.GroupingMode != PlotCurveGroupingMode.ChannelByChannel)
            {
                table.Add(new AxisSettingsPreviewViewModel(Model.AxisSettings).CreateSections());
            }
            else
            {
                table.Add(new AxisSettingsPreviewViewModel(Model.AxisSettings).CreateChannelByChannelSections());
            }

            // The sensorgram settings section is built first so that the machine learning model
            // can append its curve information rows to it before it goes into the table.
            var curvesInformationSection = new SensorgramChartSettingsPreviewViewModel(Model.SensorgramChartModel.SensorgramChartSettingsModel, "Sensorgram graph", false, false).CreateSection();
            new BlsMachineLearningPreviewViewModel(Model.BlsMachineLearningModel).AddCurvesInformation(curvesInformationSection);

            table.Add(CreateChartSettingsSection(),
                curvesInformationSection,
                new AlignmentsPreviewViewModel(Model.SensorgramChartModel.AlignmentsModel).CreateSection());

            table.Add(new ReportPointAdjustmentPreviewViewModel(Model.ReportPointAdjustmentModel).CreateSections());
            table.Add(new CurveAnalysisPreviewViewModel(Model.CurveAnalysisModel).CreateSection());
            // A second machine learning preview object creates the separate machine learning
            // section; the one above only added rows to the sensorgram section.
            table.Add(new BlsMachineLearningPreviewViewModel(Model.BlsMachineLearningModel).CreateSection());

            return table;
        }

        private PreviewSection CreateChartSettingsSection()
        {
            var chartSettingsSection = new ChartSettingsPreviewViewModel(Model.ChartSettingsModel, "Plot graph").CreateSection();

            // Right-axis rows are added only when the axis settings plot a right y-axis column.
            if (Model.AxisSettings.PlotRightYAxisColumn)
            {
                chartSettingsSection.Add(CreateRightAxisSettingsRows(Model.RightAxisSettings));
            }

            // Caption rows are built as an untitled section and copied over row by row, so they
            // join the chart settings section instead of forming a section of their own.
            foreach (var previewRow in new ChartCaptionPreviewViewModel(Model.ChartCaptionModel, String.Empty, true).CreateSection().Rows)
            {
                chartSettingsSection.Add(previewRow);
            }

            // With no selected data label the row reads "None"; otherwise it joins the label's
            // display string and detail string with one space.
            chartSettingsSection.Add(new PreviewRow("Data labels",
                Model.DataLabelsModel.SelectedDataLabel == null ? "None" : String.Concat(ColumnsPreviewViewModel.ToDisplayString(Model.DataLabelsModel.SelectedDataLabel), " ", ColumnsPreviewViewModel.ToDetailString(Model.DataLabelsModel.SelectedDataLabel))));

            return chartSettingsSection;
        }

        private static PreviewRow[] CreateRightAxisSettingsRows(RightAxisSettingsTemplateModel model)
        {
            var rightAxisSettingRows = new List<PreviewRow>
            {
                new PreviewRow("Right y auto scale", value: model.IsAutoscale),
                new PreviewRow("Right y logarithmic", value: model.IsLogarithmic)
            };

            // The auto scale and logarithmic rows are always present. Minimum and maximum scale
            // are added only when scaling is manual and are formatted in the current culture,
            // which gives four rows in that case and two otherwise.
            if (!model.IsAutoscale)
            {
                rightAxisSettingRows.Add(new PreviewRow("Right y minimum scale", value: model.MinScale.ToString(CultureInfo.CurrentCulture)));
                rightAxisSettingRows.Add(new PreviewRow("Right y maximum scale", value: model.MaxScale.ToString(CultureInfo.CurrentCulture)));
            }

            return rightAxisSettingRows.ToArray();
        }

        private static string ToText(PlotCurveGroupingMode groupingMode)
        {
            switch (groupingMode)
            {
                case PlotCurveGroupingMode.Channel:
                    return "Channel";

                case PlotCurveGroupingMode.AllCurves:
                    return "All together";

                case PlotCurveGroupingMode.ChannelByChannel:
                    return "Channel vs channel";

                case PlotCurveGroupingMode.Custom:
                    return "Custom";

                // Any other value, such as an undefined integer cast to the enum, throws
                // ArgumentException instead of producing a label.
                default:
                    throw new ArgumentException("Mode not supported.", nameof(groupingMode));
            }
        }
    }
}
