/*
 * Wraps the thumbnail display of one sensorgram model for a dashboard element. The constructor
 * builds a group view model, an actions view model and a list view model, and all three share the
 * model's thumbnail settings. The public methods forward population, color and marker updates to
 * the group view model. After population, and after marker updates when asked, the list is
 * rescaled. The model reference is kept so every full repopulation can read the subtracted curve
 * groups. Disposal releases the list and the group view model once, then defers to the base class.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels
{
    public class DashboardThumbnailsViewModel : DashboardElementContentViewModelBase
    {
        private SensorgramModel Model { get; }

        public bool IsThumbnailSettingsExpanded { get; set; }

        public int SelectedThumbnailSettingTab { get; set; }

        private bool _disposed;

        public ThumbnailActionsViewModel ThumbnailActionsViewModel { get; } 

        public SingleChartThumbnailListViewModel ThumbnailListViewModel { get; private set; }
        /// <summary>
        /// Held privately and also passed to ThumbnailListViewModel in the constructor, so the list
        /// and the groups work on the same instance.
        /// </summary>
        private readonly SensorgramThumbnailsViewModel _thumbnailGroups;

        public DashboardThumbnailsViewModel(DashboardElementGuiStateModel guiState, SensorgramModel model, SensorgramImageViewModelCollection imageViewModelCollection, 
            ColorByViewModel colorByViewModel, IDialogService dialogService, IShowHideMarkersCallback showHideMarkersCallback, 
            IThumbnailGroupParentCallback parentCallback, string evalItemName, IHelpManager help)
            : base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, help)
        {
            Model = model;

            _thumbnailGroups = new SensorgramThumbnailsViewModel(model.ThumbnailSettings, colorByViewModel, showHideMarkersCallback, parentCallback);

            ThumbnailActionsViewModel = new ThumbnailActionsViewModel(imageViewModelCollection, model.ThumbnailSettings, dialogService);

            // Groups in the list are compared using a comparer built from the model's grouping
            // model; the fourth argument is passed as null.
            ThumbnailListViewModel = new SingleChartThumbnailListViewModel(_thumbnailGroups, model.ThumbnailSettings, 
                new CurveGroupComparer(model.GroupingModel), null, model.GxPFeature);

            // Runs after the thumbnail view models are built, since the group view model holds
            // this same color view model.
            colorByViewModel.Update();
        }

        public void UpdateThumbnailColors()
        {
            _thumbnailGroups.UpdateThumbnailColors();
        }

        public void PopulateThumbnails()
        {
            _thumbnailGroups.PopulateThumbnails(Model.SubtractedCurveGroups);
            ThumbnailListViewModel.RescaleThumbnails();
        }

        /// <summary>
        /// Incremental variant: the group view model receives the new and changed groups together
        /// with the complete subtracted group list.
        /// </summary>
        public void PopulateThumbnails(IEnumerable<CurveGroupModel> newGroups, IEnumerable<CurveGroupModel> changedGroups)
        {
            _thumbnailGroups.PopulateThumbnails(newGroups, changedGroups, Model.SubtractedCurveGroups);
            ThumbnailListViewModel.RescaleThumbnails();
        }

        /// <summary>
        /// Rescaling is optional because callers decide whether it is needed; MarkerChangesUpdater,
        /// for example, passes false when only curve marker visibility toggles.
        /// </summary>
        public void UpdateThumbnailMarkers(bool isRescaleThumbnails)
        {
            _thumbnailGroups.UpdateDisplayForCurves();
            if (isRescaleThumbnails) ThumbnailListViewModel.RescaleThumbnails(); 
        }

        /// <summary>
        /// Repopulates from the current groups before selecting, so the group selected is the first
        /// one of the new grouping.
        /// </summary>
        public void GroupingChanged()
        {
            PopulateThumbnails();
            _thumbnailGroups.SelectFirstGroupIfAny();
        }

        /// <summary>
        /// The _disposed flag makes repeated calls skip this class's own cleanup. The list is
        /// disposed only when disposing is true, but the reference is cleared and the groups are
        /// disposed in either case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing) ThumbnailListViewModel?.Dispose();
                ThumbnailListViewModel = null;

                _thumbnailGroups.Dispose();

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
