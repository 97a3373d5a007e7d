/*
 * Wraps a plot model's curve groups as a dashboard panel of thumbnail charts. The constructor
 * builds the group collection first and then the list view model on top of it. It then fills the
 * collection from the grouping model and rescales the list. The public methods react to plot
 * events such as curve, filter, grouping, boundary and colour changes. Each one forwards to the
 * group collection, the list view model, or both, and rescaling comes last after any step that may
 * change data extents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public class DashboardThumbnailsViewModel : DashboardElementContentViewModelBase, 
        IThumbnailGroupParentCallback, 
        IThumbnailSelectionCallback, 
        IGroupSelector
    {
        public ThumbnailGroups ThumbnailGroups { get; }

        private readonly ColorByViewModel _colorByViewModel;
        private readonly IThumbnailsViewModelCallback _callback;

        public bool IsThumbnailSettingsExpanded { get; set; }

        public int SelectedThumbnailSettingTab { get; set; }
        
        private bool _disposed;

        public SingleChartThumbnailListViewModel ThumbnailListViewModel { get; }

        public ThumbnailActionsViewModel ThumbnailActionsViewModel { get; }

        private PlotModel Model { get; }
        
        /// <summary>
        /// Pass-through to the list view model's axis settings, so axis edits made here and in the
        /// list view model act on the same objects.
        /// </summary>
        public ThumbnailAxisSettingsViewModel ThumbnailXAxisSettingsViewModel
        {
            get
            {
                return ThumbnailListViewModel.ThumbnailXAxisSettingsViewModel;
            }
        }

        public ThumbnailAxisSettingsViewModel ThumbnailYAxisSettingsViewModel
        {
            get
            {
                return ThumbnailListViewModel.ThumbnailYAxisSettingsViewModel;
            }
        }
        
        /// <summary>
        /// Cast throws if a selected item is not a CurveGroupViewModel; Any stops at the first
        /// selected item and gives false when nothing is selected.
        /// </summary>
        public bool IsAnyGroupSelected => ThumbnailGroups.SelectedItems.Cast<CurveGroupViewModel>().Any();

        public DashboardThumbnailsViewModel(DashboardElementGuiStateModel guiState, PlotModel model, PlotChartDataCreator plotChartDataCreator, ColorByViewModel colorByViewModel, IDialogService dialogService, IThumbnailsViewModelCallback callback, IPlotImageViewModelCollectionCallback plotImageViewModelCollectionCallback, string evalItemName, IHelpManager help)
            : base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, help)
        {
            Model = model;
            _colorByViewModel = colorByViewModel;
            // The group collection receives this instance as its callback before _callback is
            // assigned, so any callback fired during construction runs with _callback still null.
            ThumbnailGroups = new ThumbnailGroups(plotChartDataCreator, Model.ThumbnailSettings, this);
            // The list view model shares the same ThumbnailGroups instance, so groups populated on
            // the next line are what it rescales and orders with the grouping model's comparer.
            ThumbnailListViewModel = new SingleChartThumbnailListViewModel(ThumbnailGroups, Model.ThumbnailSettings, new CurveGroupComparer(Model.GroupingModel), null, Model.GxPFeature);
            ThumbnailGroups.PopulateThumbnails(Model.GroupingModel.PlotCurveGroups);
            ThumbnailListViewModel.RescaleThumbnails();
            // This collection is fixed at the small chart size and is held only by the actions
            // view model; CreateImageViewModelCollection builds separate ones on demand with a
            // caller-chosen size and exclusion flag.
            var imageViewModelCollection = new PlotImageViewModelCollection(model, ThumbnailListViewModel, new PlotImageViewModelCollectionThumbnailGroupsProvider(ThumbnailGroups), ThumbnailChartSize.Small, plotImageViewModelCollectionCallback);
            ThumbnailActionsViewModel = new ThumbnailActionsViewModel(imageViewModelCollection, model.ThumbnailSettings, dialogService);
            _callback = callback;
        }

        public void HandleGroupsChanged()
        {
            ThumbnailListViewModel.HandleGroupsChanged();
        }

        public void SelectedThumbnailsChanged()
        {
            // The null-conditional call keeps notifications harmless when no callback was
            // supplied, or when the group collection calls back before the constructor reaches its
            // last line.
            _callback?.SelectedItemsChanged();
            ThumbnailListViewModel.UpdateSelectedGroup();
        }

        public void CurveAnalysisBoundariesUpdated(IBoundaryLineViewModel selectedBoundaryParent, ICurveAnalysisCalculatedCurvesDataProvider selectedCurveParent)
        {
            ThumbnailGroups.UpdateReferenceLinesInThumbnails(selectedBoundaryParent);
            ThumbnailGroups.UpdateCalculatedCurvesInThumbnails(selectedCurveParent, _colorByViewModel.GetColorForAllCurvesOrBlackNoMatch);
        }

        public void UpdateMarkers(List<ICurveModel> changedCurves, IEnumerable<CurveGroupModel> curveGroupModels,
            ICurveAnalysisCalculatedCurvesDataProvider selectedCurveParent, bool isExternalChanges)
        {
            // An external change, or a null change list, takes the full path that rebuilds
            // thumbnails from the given group models; otherwise only the markers of the existing
            // thumbnails are refreshed.
            if (isExternalChanges || changedCurves == null)
            {
                ThumbnailGroups.UpdateThumbnails(curveGroupModels);

                // Rescaling happens when at least one axis is not Manual; with both axes Manual
                // the user's fixed ranges are kept, for example Y Manual and X Auto still
                // rescales.
                if (ThumbnailListViewModel.ThumbnailYAxisSettingsViewModel.ScaleMode != ScaleMode.Manual || ThumbnailListViewModel.ThumbnailXAxisSettingsViewModel.ScaleMode != ScaleMode.Manual)
                {
                    ThumbnailListViewModel.RescaleThumbnails();
                }
            }
            else
            {
                ThumbnailGroups.UpdateMarkers();
                // The marker-only path rescales unconditionally, even when both axes are Manual.
                ThumbnailListViewModel.RescaleThumbnails();
            }

            // Calculated curves are recoloured on both paths, after the thumbnails have been
            // rebuilt or their markers updated.
            ThumbnailGroups.UpdateCalculatedCurvesInThumbnails(selectedCurveParent, _colorByViewModel.GetColorForAllCurvesOrBlackNoMatch);
        }

        public void FilterChanged(List<ICurveGroupModel> newGroups, List<ICurveGroupModel> originalGroups)
        {
            // Despite the variable name, these are the groups GetNewGroupModels returns for the
            // new and original lists; PopulateThumbnails receives them as its new-groups
            // argument.
            var removedGroupModels = GroupingUpdateStrategy.GetNewGroupModels(newGroups, originalGroups).Cast<CurveGroupModel>().ToList();
            // Both Cast calls throw InvalidCastException if any returned group model is not a
            // CurveGroupModel.
            var changedGroupModels = GroupingUpdateStrategy.GetChangedGroupModels(newGroups, originalGroups).Cast<CurveGroupModel>().ToList();

            //If any adjustments are active we need to update all the thumbnails since some adjustments
            //like squish changes can impact all of the charts, not just the ones that visually change.
            if (Model.ReportPointAdjustmentModel.AnyAdjustmentActive)
            {
                // Example: with five new groups of which one changed, an active adjustment makes
                // all five count as changed.
                changedGroupModels = newGroups.Cast<CurveGroupModel>().ToList();
            }

            ThumbnailGroups.PopulateThumbnails(removedGroupModels, changedGroupModels, Model.GroupingModel.PlotCurveGroups);
            ThumbnailListViewModel.RescaleThumbnails();
        }

        public void GroupingChanged()
        {
            ThumbnailGroups.PopulateThumbnails(Model.GroupingModel.PlotCurveGroups);
            ThumbnailListViewModel.RescaleThumbnails();
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls release the owned view models at most once;
            // base.Dispose is still called every time.
            if (!_disposed)
            {
                // Owned view models are released only on an explicit Dispose, not on a finalizer
                // path.
                if (disposing)
                {
                    ThumbnailListViewModel?.Dispose();
                    ThumbnailGroups?.Dispose();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        public void SelectFirstGroupIfAny()
        {
            ThumbnailGroups.SelectFirstGroupIfAny();
        }

        internal void UpdateMarkers(bool isExclude)
        {
            ThumbnailGroups.UpdateMarkers();

            // Only exclusion changes trigger a rescale here; otherwise the markers change but the
            // axis ranges stay as they were.
            if (isExclude)
            {
                ThumbnailListViewModel.RescaleThumbnails();
            }
        }

        public void SelectedColorByChoiceChanged(ICurveAnalysisCalculatedCurvesDataProvider selectedCurveParent)
        {
            ThumbnailGroups.UpdateCalculatedCurvesInThumbnails(selectedCurveParent, _colorByViewModel.GetColorForAllCurvesOrBlackNoMatch);
        }

        public void UpdateAfterRefLineResponseChanged(IBoundaryLineViewModel boundaryViewModel)
        {
            ThumbnailGroups.UpdateReferenceLinesInThumbnails(boundaryViewModel);
        }

        public void RescaleThumbnails()
        {
            ThumbnailListViewModel.RescaleThumbnails();
        }

        public void UpdateReferenceLinesInThumbnails(IBoundaryLineViewModel boundariesSettingsViewModel)
        {
            ThumbnailGroups.UpdateReferenceLinesInThumbnails(boundariesSettingsViewModel);
        }

        public void UpdateThumbnailColors()
        {
            ThumbnailGroups.UpdateThumbnailColors();
        }

        public void UpdateSelectedThumbnailColors()
        {
            ThumbnailGroups.UpdateSelectedThumbnailColors();
        }

        public void UpdateThumbnails()
        {
            ThumbnailGroups.UpdateThumbnails();

            if (ThumbnailListViewModel.ThumbnailYAxisSettingsViewModel.ScaleMode != ScaleMode.Manual || ThumbnailListViewModel.ThumbnailXAxisSettingsViewModel.ScaleMode != ScaleMode.Manual)
            {
                ThumbnailListViewModel.RescaleThumbnails();
            }
        }

        public void UpdateThumbnailBoundariesAndCalculatedCurves(ICurveAnalysisCalculatedCurvesDataProvider calculatedCurve, IBoundaryLineViewModel boundaryLineViewModel)
        {
            ThumbnailGroups.UpdateCalculatedCurvesInThumbnails(calculatedCurve, _colorByViewModel.GetColorForAllCurvesOrBlackNoMatch);
            ThumbnailGroups.UpdateReferenceLinesInThumbnails(boundaryLineViewModel);
        }

        public void PopulateThumbnailsDoNotUpdateSelection()
        {
            // Unlike GroupingChanged, this uses the population variant that leaves the current
            // selection as it is, then rescales.
            ThumbnailGroups.PopulateThumbnailsDoNotUpdateSelection(Model.GroupingModel.PlotCurveGroups);
            ThumbnailListViewModel.RescaleThumbnails();
        }

        public void UpdateReferenceLinesAndCalculatedCurves(IBoundaryLineViewModel selectedBoundaryParent, ICurveAnalysisCalculatedCurvesDataProvider selectedCurveParent)
        {
            ThumbnailGroups.UpdateReferenceLinesInThumbnails(selectedBoundaryParent);
            ThumbnailGroups.UpdateCalculatedCurvesInThumbnails(selectedCurveParent, _colorByViewModel.GetColorForAllCurvesOrBlackNoMatch);
        }

        public void RequestSelection(CurveGroupModel group)
        {
            // Every thumbnail group whose model has an equal GroupKey is selected, so a key shared
            // by several groups selects all of them. A key with no match passes an empty list to
            // SetSelected.
            ThumbnailGroups.SetSelected(ThumbnailGroups.Groups.Where(g => ThumbnailGroups.FindCurveGroupModel(g).GroupKey.Equals(@group.GroupKey)).ToList());
        }

        public IEnumerable<CurveGroupModel> SelectedItems()
        {
            // The query is lazy, so it reflects the selection at the time it is enumerated, not
            // when this method is called.
            return ThumbnailGroups.SelectedItems.Select(g => ThumbnailGroups.FindCurveGroupModel(g));
        }

        /// <summary>
        /// Cast throws on a thumbnail group that is not a CurveGroupViewModel, while OfType
        /// silently drops any Group that is not a CurveGroupModel, null included.
        /// </summary>
        public IEnumerable<CurveGroupModel> Groups => ThumbnailGroups.Groups.Cast<CurveGroupViewModel>().Select(g => g.Group).OfType<CurveGroupModel>();

        public IImageViewModelCollection CreateImageViewModelCollection(ThumbnailChartSize chartSize, bool isExcludedDataShown, IPlotImageViewModelCollectionCallback callback)
        {
            // Each call returns a new collection over the shared list view model and groups.
            return new PlotImageViewModelCollection(Model, ThumbnailListViewModel, new PlotImageViewModelCollectionThumbnailGroupsProvider(ThumbnailGroups), chartSize, isExcludedDataShown, callback);
        }
    }
}
