/*
 * Presents an entire epitope binning template as a read-only preview table for one evaluation
 * method item. The constructor validates the model, then builds every section once through the
 * per-area preview view models. It converts the resulting table into grid rows through the
 * supplied factory. The item is registered as MethodItemType.EpitopeBinning with the model's Id
 * and Name. Whether options are offered depends only on the read-only flag passed in.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.CurveGrouping;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Template
{
    public class EpitopeBinningPreviewViewModel : EvaluationMethodItemViewModel, IPreviewTableViewModel
    {
        private EpitopeBinningTemplateModel Model { get; }

        /// <summary>
        /// Built once in the constructor, so later changes to the model are not reflected here.
        /// </summary>
        public IEnumerable<IPreviewDataGridRow> Rows { get; }

        /// <summary>
        /// Options are offered only when the preview was created as editable.
        /// </summary>
        public override Boolean HasOptions => !IsReadOnly;

        private Boolean IsReadOnly { get; }

        public EpitopeBinningPreviewViewModel(
            EpitopeBinningTemplateModel model,
            IReadOnlyCollection<EvaluationMethodGroupViewModel> groups,
            Action isIncludedChangedAction,
            Boolean isReadOnly,
            PreviewDataGridRowsFactory previewDataGridRowsFactory,
            IEvaluationMethodItemViewModelCallback callback)
            : base(PassThroughNonNull(model).Id, model.Name, MethodItemType.EpitopeBinning, groups, isIncludedChangedAction, callback)
        {
            // Model must be assigned before CreateTable runs, because every section reads it.
            Model = model;
            Rows = previewDataGridRowsFactory.CreateDataGridRows(CreateTable());
            IsReadOnly = isReadOnly;
        }
        /// <summary>
        /// Allows the null check to run inside the base constructor call, where statements cannot
        /// be written.
        /// </summary>
        private static EpitopeBinningTemplateModel PassThroughNonNull(EpitopeBinningTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            return model;
        }
        /// <summary>
        /// The title gets " (Shown first)" when the template is active. The order of the array
        /// below is the order of the sections in the preview. A single columns preview supplies
        /// both the columns section and the sorting section.
        /// </summary>
        private PreviewTable CreateTable()
        {
            var columnsPreviewViewModel = new ColumnsPreviewViewModel(Model.Columns, false, new EpitopeBinningCurveSourceTemplateModelDisplayNames());
            return new PreviewTable(Model.Name + (Model.IsActive ? " (Shown first)" : string.Empty), new[]
            {
                new PreviewSection("General settings", new[]
                {
                    new PreviewRow("Show excluded data", Model.GuiState.IsExcludedDataShown),
                    new PreviewRow("Show curve markers", Model.GuiState.IsCurveMarkersShown),
                    new PreviewRow("Grouping mode", EpitopeBinningGroupingViewModel.ToDisplayString(Model.GroupingMode)),
                    new PreviewRow("Settings visible", Model.GuiState.IsSettingsVisible)
                }),
                DashboardPreviewSectionFactory.CreateSection(EpitopeBinningBusiness.Models.GuiState.EpitopeBinningGuiStateModel.DefaultOrderDashboardIdentifiers(), Model.GuiState.DashboardElementGuiStates, new DashboardDisplayNames()),
                new CurveFilterPreviewViewModel(Model.CurveFilter).CreateSection(),
                new GroupingPreviewViewModel(Model.GroupingModel, Model.AssignableInjections).CreateSection(),
                new EpitopeBinningAssignableInjectionsPreviewViewModel(Model.AssignableInjections).CreateSection(),
                new EpitopeBinningAlignmentsPreviewViewModel(Model.EpitopeBinningTemplateSensorgramModel.SensorgramChartModel.AlignmentsModel).CreateSection(),
                new EpitopeBinningCurveSubtractionPreviewViewModel(Model.EpitopeBinningCurveSubtractionTemplateModel).CreateSection(),
                new EpitopeBinningBinSettingsTemplateViewModel(Model.BinSettings).CreateSection(),
                new ThumbnailSettingsPreviewViewModel(Model.ThumbnailSettings, null).CreateSection(),
                new SensorgramChartSettingsPreviewViewModel(Model.EpitopeBinningTemplateSensorgramModel.SensorgramChartModel.SensorgramChartSettingsModel, "Sensorgram graph", false, true).CreateSection(),
                new EpitopeBinningHeatMapTemplateViewModel(Model.HeatMap).CreateSection(),
                new EpitopeBinningBinChartTemplateViewModel(Model.BinChart).CreateSection(),                
                new EpitopeBinningDisplaySettingsPreviewViewModel(Model).CreateSection(),
                columnsPreviewViewModel.CreateSection(),
                columnsPreviewViewModel.CreateSortingSection()
            });
        }
    }
}
