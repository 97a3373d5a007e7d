/*
 * View models that let a user choose what each kind of evaluation item contributes to a
 * spreadsheet export. Each one wraps the settings model passed to its constructor, and its
 * properties read and write that model directly while raising change notifications for bindings.
 * The kinetics and affinity view model rebuilds its group list when the rejected-series choice
 * changes and a group is rejected. The solvent correction view model owns a thumbnail placement
 * child view model built from the same settings. It forwards that child's validation errors, takes
 * its error state from it, and detaches and disposes it on disposal.
 */
namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.ViewModels
{
    using System;
    using System.Linq.Expressions;
    using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;

    /// <summary>
    /// Keeps a typed reference to the same settings model the base receives, so model-specific
    /// options can be read and written.
    /// </summary>
    public class EvaluationExportWorkspaceKineticsAffinityViewModel : EvaluationExportWorkspaceEvaluationItemBaseViewModel
    {
        #region Properties

        public bool IncludeOnOffRateMap
        {
            get { return _kineticsAffinityExportSettings.IncludeOnOffRateMap;}
            set { _kineticsAffinityExportSettings.IncludeOnOffRateMap = value;}
        }

        public bool IncludeRejectedSeries
        {
            get { return _kineticsAffinityExportSettings.IncludeRejectedSeries;}
            set
            {
                // An unchanged value returns early, so no notification is raised and the groups
                // are not rebuilt.
                if (_kineticsAffinityExportSettings.IncludeRejectedSeries == value)
                {
                    return;
                }

                _kineticsAffinityExportSettings.IncludeRejectedSeries = value;
                RaisePropertyChanged(() => IncludeRejectedSeries);
                // The group list only differs when some group is rejected, so otherwise it is left
                // as it is. The groups are rebuilt before the notifications so bindings read the
                // new list. Selecting all comes last so the selection covers the rebuilt groups.
                if (_kineticsAffinityExportSettings.IsAnyGroupRejected)
                {
                    CreateGroups();
                    RaisePropertyChanged(() => AvailableGroups);
                    RaisePropertyChanged(() => IsMoreThanOneAvailableGroups);
                    AllGroupsSelected = true;
                }
            }
        }

        #endregion

        internal EvaluationExportWorkspaceKineticsAffinityViewModel(EvaluationExportKineticsAffinityModel exportSettings, string itemName)
            :base(exportSettings, itemName, true)
        {
            _kineticsAffinityExportSettings = exportSettings;
        }

        readonly EvaluationExportKineticsAffinityModel _kineticsAffinityExportSettings;
    }

    public class EvaluationExportWorkspacePlotViewModel : EvaluationExportWorkspaceEvaluationItemBaseViewModel
    {
        #region Properties

        public bool IncludeAdjustments
        {
            get { return _plotExportSettings.IncludeAdjustments;}
            set
            {
                // Returns early on an unchanged value so setting the same flag raises no
                // notification.
                if (value == _plotExportSettings.IncludeAdjustments)
                {
                    return;
                }
                _plotExportSettings.IncludeAdjustments = value;
                RaisePropertyChanged(() => IncludeAdjustments);
            }
        }
        #endregion

        public EvaluationExportWorkspacePlotViewModel(EvaluationExportPlotModel exportSettings, string itemName)
            : base(exportSettings, itemName, false)
        {
            _plotExportSettings = exportSettings;
        }

        readonly EvaluationExportPlotModel _plotExportSettings;
    }

    /// <summary>
    /// Adds nothing to the base view model beyond passing the settings and item name through.
    /// </summary>
    public class EvaluationExportWorkspacePropertiesViewModel : EvaluationExportWorkspaceBaseViewModel
    {
        public EvaluationExportWorkspacePropertiesViewModel(EvaluationExportBaseModel exportSettings, string itemName)
            : base(exportSettings, itemName)
        {}
    }

    public class EvaluationExportWorkspaceReportPointTableViewModel : EvaluationExportWorkspaceBaseViewModel
    {
        public EvaluationExportWorkspaceReportPointTableViewModel(EvaluationExportBaseModel exportSettings, string itemName)
            : base(exportSettings, itemName)
        {}
    }

    /// <summary>
    /// Sensorgram items have no options of their own beyond those handled by the base.
    /// </summary>
    public class EvaluationExportWorkspaceSensorgramViewModel : EvaluationExportWorkspaceEvaluationItemBaseViewModel
    {
        public EvaluationExportWorkspaceSensorgramViewModel(EvaluationExportSensorgramModel exportSettings, string itemName)
            : base(exportSettings, itemName, false)
        {}
    }

    public class EvaluationExportWorkspaceSolventCorrectionViewModel : EvaluationExportWorkspaceBaseViewModel
    {
        readonly EvaluationExportSolventCorrectionModel _exportSettings;
        bool _disposed;

        public EvaluationExportWorkspaceSolventCorrectionViewModel(EvaluationExportSolventCorrectionModel exportSettings, string itemName, bool imagePositionTableColumnSupported)
            : base(exportSettings, itemName)
        {
            // A null settings model is rejected here, before the thumbnail placement is built from
            // it.
            if (exportSettings == null) 
                throw new ArgumentNullException("exportSettings");

            _exportSettings = exportSettings;
            // The thumbnail placement shares this settings model. Subscribing to its ErrorsChanged
            // lets its validation errors surface through this view model.
            ThumbnailPlacement = new EvaluationExportThumbnailPlacementViewModel(exportSettings, imagePositionTableColumnSupported);
            ThumbnailPlacement.ErrorsChanged += ThumbnailPlacementOnErrorsChanged;
            GroupByContent = "Channel or flow cell";
        }

        private void ThumbnailPlacementOnErrorsChanged(object sender, System.ComponentModel.DataErrorsChangedEventArgs dataErrorsChangedEventArgs)
        {
            // Re-raises the child's error change under the same property name.
            OnErrorsChanged(dataErrorsChangedEventArgs.PropertyName);
        }

        /// <summary>
        /// Re-notifies the three model-backed properties so bindings re-read values that may have
        /// changed in the model without going through these setters.
        /// </summary>
        public override void Update()
        {
            RaisePropertyChanged(() => SelectedSortByChannelCycleOption);
            RaisePropertyChanged(()=> ThumbnailSizeIsEnabled);
            RaisePropertyChanged(() => ImagesIncluded);
        }

        public ExportImageSize SelectedImageSize
        {
            get { return _exportSettings.ImageSize; }
            // Unlike the flag setters, this setter does not compare values and notifies on every
            // assignment.
            set
            {
                _exportSettings.ImageSize = value;
                RaisePropertyChanged(() => SelectedImageSize);
            }
        }

        public EvaluationExportThumbnailPlacementViewModel ThumbnailPlacement { get; private set; }

        public SolventCorrectionEditor.ViewModels.Template.ExportSortByChannelCycle SelectedSortByChannelCycleOption
        {
            get { return _exportSettings.SortBy; }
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
                if(_exportSettings.ImagesIncluded == value)
                    return;

                // ThumbnailSizeIsEnabled is read from the same model flag, so it is notified
                // alongside ImagesIncluded.
                _exportSettings.ImagesIncluded = value;
                RaisePropertyChanged(() => ImagesIncluded);
                RaisePropertyChanged(() => ThumbnailSizeIsEnabled);
            }
        }

        public bool ThumbnailSizeIsEnabled
        {
            get { return _exportSettings.ImagesIncluded; }
        }

        /// <summary>
        /// Error state comes only from the thumbnail placement child.
        /// </summary>
        public override bool HasErrors
        {
            get { return ThumbnailPlacement.HasErrors; }
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated calls do nothing, so the child is disposed and the base is
            // called only on the first call.
            if (_disposed)
                return;

            if (disposing)
            {
                // Unsubscribes before disposing the child so no further error events reach this
                // view model.
                ThumbnailPlacement.ErrorsChanged -= ThumbnailPlacementOnErrorsChanged;
                ThumbnailPlacement.Dispose();
            }

            _disposed = true;
            base.Dispose(disposing);
        }
    }
}
