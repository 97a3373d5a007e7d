/*
 * Solvent correction export entry with no group selection. It offers image inclusion, image size,
 * sorting by channel or cycle, and thumbnail placement. Its error state comes from the thumbnail
 * placement view model, whose ErrorsChanged events are relayed through the base class. Disposal
 * detaches that handler and disposes the placement.
 */
using System;
using System.ComponentModel;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels.Template;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport
{
    public class EvaluationExportWorkspaceSolventCorrectionViewModel : EvaluationExportWorkspaceBaseViewModel
    {
        private readonly EvaluationExportSolventCorrectionModel _exportSettings;
        /// <summary>
        /// Separate from the base class flag; it guards this class's cleanup of ThumbnailPlacement.
        /// </summary>
        private bool _disposed;

        public EvaluationExportThumbnailPlacementViewModel ThumbnailPlacement { get; private set; }

        public override bool HasErrors
        {
            get { return ThumbnailPlacement.HasErrors; }
        }

        public EvaluationExportWorkspaceSolventCorrectionViewModel(
            EvaluationExportSolventCorrectionModel exportSettings,
            string itemName,
            bool imagePositionTableColumnSupported) : base(exportSettings, itemName)
        {
            // Null is rejected before the placement view model is built from these settings.
            if (exportSettings == null)
            {
                throw new ArgumentNullException(nameof(exportSettings));
            }

            _exportSettings = exportSettings;
            ThumbnailPlacement = new EvaluationExportThumbnailPlacementViewModel(exportSettings, imagePositionTableColumnSupported);
            ThumbnailPlacement.ErrorsChanged += ThumbnailPlacementOnErrorsChanged;
            // A fixed label shown with the sort option; the property has no setter, so this
            // constructor assignment is the only one.
            GroupByContent = "Channel or flow cell";
        }

        private void ThumbnailPlacementOnErrorsChanged(object sender, DataErrorsChangedEventArgs dataErrorsChangedEventArgs)
        {
            OnErrorsChanged(dataErrorsChangedEventArgs.PropertyName);
        }

        /// <summary>
        /// Raises change notifications for the sort option and image flags so bound views re-read
        /// them from the settings.
        /// </summary>
        public override void Update()
        {
            RaisePropertyChanged(() => SelectedSortByChannelCycleOption);
            RaisePropertyChanged(() => ThumbnailSizeIsEnabled);
            RaisePropertyChanged(() => ImagesIncluded);
        }

        public ExportImageSize SelectedImageSize
        {
            get { return _exportSettings.ImageSize; }
            set
            {
                _exportSettings.ImageSize = value;
                RaisePropertyChanged(() => SelectedImageSize);
            }
        }

        public ExportSortByChannelCycle SelectedSortByChannelCycleOption
        {
            get
            {
                return _exportSettings.SortBy;
            }
            set
            {
                _exportSettings.SortBy = value;
                RaisePropertyChanged(() => SelectedSortByChannelCycleOption);
            }
        }

        public string GroupByContent { get; }

        public bool ImagesIncluded
        {
            get { return _exportSettings.ImagesIncluded; }
            set
            {
                // An equal value returns early. Otherwise ThumbnailSizeIsEnabled is raised as
                // well, because it reads the same flag.
                if (_exportSettings.ImagesIncluded == value)
                {
                    return;
                }

                _exportSettings.ImagesIncluded = value;
                RaisePropertyChanged(() => ImagesIncluded);
                RaisePropertyChanged(() => ThumbnailSizeIsEnabled);
            }
        }

        /// <summary>
        /// Follows ImagesIncluded, so the size choice is disabled when no images are exported.
        /// </summary>
        public bool ThumbnailSizeIsEnabled => _exportSettings.ImagesIncluded;

        /// <summary>
        /// The handler is detached and the placement disposed only when disposing is true, and
        /// repeat calls return at the flag.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                ThumbnailPlacement.ErrorsChanged -= ThumbnailPlacementOnErrorsChanged;
                ThumbnailPlacement.Dispose();
            }

            this._disposed = true;

            base.Dispose(disposing);
        }
    }
}
