/*
 * Builds the thumbnails dashboard element around one ConcentrationThumbnailGroups instance created
 * from the model. That instance is shared by the thumbnail list, a small-size image collection
 * used by the thumbnail actions, and the thumbnail settings view model. UpdateGroups and
 * UpdateThumbnailContents push model changes into the shared groups.
 * CreateImageViewModelCollection builds further image collections at any chart size over the same
 * groups. Disposal releases the groups and the list view model.
 */
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public class DashboardThumbnailsViewModel : DashboardElementContentViewModelBase
    {
        private readonly ConcentrationColorMap _colorMap;
        private bool _disposed;
        private readonly ConcentrationThumbnailGroups _thumbnailGroups;

        public DashboardThumbnailsViewModel(DashboardElementGuiStateModel guiState, ConcentrationModel model,
            ConcentrationColorMap colorMap, IThumbnailSelectionCallback selectionCallback,
            IDialogService dialogService, string evalItemName, IHelpManager? help)
            : base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, help)
        {
            Model = model;
            _colorMap = colorMap;

            _thumbnailGroups = new ConcentrationThumbnailGroups(Model, colorMap, selectionCallback);
            // Groups are populated from the model before the list view model is built over them.
            _thumbnailGroups.GroupsChangedInModel();

            ThumbnailListViewModel = new ThumbnailListViewModel(_thumbnailGroups);

            // This collection uses the small chart size and is handed only to the actions view
            // model.
            var collection = new ConcentrationThumbnailImageViewModelCollection(ThumbnailChartSize.Small,
                _thumbnailGroups, colorMap, Model.GuiState, Model);

            ThumbnailActionsViewModel =
                new ThumbnailActionsViewModel(collection, Model.ThumbnailSettingsModel, dialogService);

            ThumbnailSettings = new ConcentrationThumbnailSettingsViewModel(Model.ThumbnailSettingsModel,
                _thumbnailGroups, Model.GxPFeature);
        }

        public ConcentrationModel Model { get; set; }

        public bool IsThumbnailSettingsExpanded { get; set; }

        public ThumbnailActionsViewModel ThumbnailActionsViewModel { get; }

        public ThumbnailListViewModel ThumbnailListViewModel { get; }

        public ConcentrationThumbnailSettingsViewModel ThumbnailSettings { get; }

        /// <summary>
        /// Counts the shared groups as last synchronized by GroupsChangedInModel.
        /// </summary>
        public int GroupCount => _thumbnailGroups.Groups.Count;

        public void UpdateGroups()
        {
            // The groups are refreshed from the model before the list is told, so the list handles
            // the updated groups.
            _thumbnailGroups.GroupsChangedInModel();
            ThumbnailListViewModel.HandleGroupsChanged();
        }

        public IImageViewModelCollection CreateImageViewModelCollection(ThumbnailChartSize chartSize)
        {
            // A new collection is created on every call; this class neither stores nor disposes
            // it.
            return new ConcentrationThumbnailImageViewModelCollection(chartSize, _thumbnailGroups, _colorMap,
                Model.GuiState, Model);
        }

        public void UpdateThumbnailContents()
        {
            _thumbnailGroups.UpdateThumbnailContents();
        }

        protected override void Dispose(bool disposing)
        {
            // The guard means repeated calls release the groups and list only once, while
            // base.Dispose runs every time.
            if (!_disposed)
            {
                if (disposing)
                {
                    _thumbnailGroups.Dispose();
                    ThumbnailListViewModel.Dispose();
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
