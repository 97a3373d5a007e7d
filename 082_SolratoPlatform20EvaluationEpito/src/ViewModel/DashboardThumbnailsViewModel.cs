/*
 * Hosts thumbnails of curve groups on the dashboard. The constructor builds a group view model
 * over the thumbnail settings and wraps it in a single-chart list ordered by a comparer built from
 * the grouping model. It also builds image and action view models over the same groups. Later
 * calls repopulate the thumbnails from the grouping model's current curve groups and redraw
 * reference lines from the held boundary line view model.
 */
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using System.Linq;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel
{
    public class DashboardThumbnailsViewModel : DashboardElementContentViewModelBase
    {
        private readonly EpitopeBinningBusiness.Models.EpitopeBinningModel _model;
        private readonly EpitopeBinningThumbnailsViewModel _thumbnailGroups;
        private readonly IBoundaryLineViewModel _epitopeBinningBoundaryViewModel;

        public SingleChartThumbnailListViewModel ThumbnailListViewModel { get; }
        public ThumbnailActionsViewModel ThumbnailActionsViewModel { get; }

        public bool IsThumbnailSettingsExpanded { get; set; }
        public int SelectedThumbnailSettingTab { get; set; }

        public DashboardThumbnailsViewModel(DashboardElementGuiStateModel guiState,
            EpitopeBinningModel model,
            ColorByViewModel colorByViewModel,
            IShowHideMarkersCallback showHideMarkersCallback,
            IThumbnailGroupParentCallback parentCallback,
            string evalItemName,
            IHelpManager help,
            IBoundaryLineViewModel epitopeBinningBoundaryViewModel,
            IDialogService dialogService) :base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, help)
        {
            _model = model;
            _epitopeBinningBoundaryViewModel = epitopeBinningBoundaryViewModel;
            // Shared by the list, the image collection and every update method below, so all of
            // them operate on the same thumbnail groups.
            _thumbnailGroups = new EpitopeBinningThumbnailsViewModel(model.ThumbnailSettingsModel, colorByViewModel, showHideMarkersCallback, parentCallback);
            ThumbnailListViewModel = new SingleChartThumbnailListViewModel(
                _thumbnailGroups,
                model.ThumbnailSettingsModel,
                new CurveGroupComparer(model.GroupingModel),
                null,
                model.GxPFeature);
            // Images find their curve group through the group view model's FindCurveGroupModel,
            // which ties them to the same groups the list displays.
            var thumbnailImages = new EpitopeBinningThumbnailImageViewModelCollection(_thumbnailGroups, model.ThumbnailSettingsModel, _thumbnailGroups.FindCurveGroupModel);
            ThumbnailActionsViewModel = new ThumbnailActionsViewModel(thumbnailImages, model.ThumbnailSettingsModel, dialogService);
        }

        public void GroupingChanged()
        {
            // A grouping change repopulates the thumbnails first, then redraws reference lines
            // over them.
            PopulateAndUpdateReferenceLines();
        }

        public void PopulateAndUpdateReferenceLines()
        {
            PopulateThumbnails();
            // Runs after population so that reference lines land on the thumbnails just created.
            UpdateReferenceLinesInThumbnails();
        }

        public void UpdateThumbnailColors()
        {
            _thumbnailGroups.UpdateThumbnailColors();
        }

        public void UpdateReferenceLinesInThumbnails()
        {
            _thumbnailGroups.UpdateReferenceLinesInThumbnails(_epitopeBinningBoundaryViewModel);
        }

        public void PopulateThumbnails()
        {
            _thumbnailGroups.PopulateThumbnails(_model.GroupingModel.CurveGroups);
        }

        public void UpdateExcludeStates(bool applied)
        {
            // A non-applied exclusion changes nothing here. An applied one repopulates from the
            // current groups with an empty group sequence and false, the same call that
            // UpdateThumbnailImages makes.
            if (!applied) return;
            _thumbnailGroups.PopulateThumbnails(_model.GroupingModel.CurveGroups, Enumerable.Empty<CurveGroupModel>(), false);
        }

        public void UpdateMarkerStates()
        {
            // Passes true, so every marker state change repopulates the thumbnails.
            UpdateExcludeStates(true);
        }

        public void UpdateThumbnailImages()
        {
            // Unlike PopulateThumbnails, this passes the empty group sequence and false. Reference
            // lines are not redrawn afterwards.
            _thumbnailGroups.PopulateThumbnails(_model.GroupingModel.CurveGroups, Enumerable.Empty<CurveGroupModel>(), false);
        }
    }
}
