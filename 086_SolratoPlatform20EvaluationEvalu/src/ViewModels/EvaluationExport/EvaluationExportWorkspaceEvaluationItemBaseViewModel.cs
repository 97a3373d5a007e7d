/*
 * Shared base for export entries that have group selection, image options and thumbnail placement.
 * Each visible group in the settings gets an EvaluationExportGroupViewModel. When the view sets
 * SelectedGroups, each group's IsIncluded flag is written back to the settings by matching group
 * keys. Update does the reverse: it rebuilds the selection from those flags and then refreshes
 * every bound property. Validation is delegated to the thumbnail placement view model, whose
 * ErrorsChanged events are relayed, and disposal detaches that handler and disposes the placement.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport
{
    public abstract class EvaluationExportWorkspaceEvaluationItemBaseViewModel : EvaluationExportWorkspaceBaseViewModel
    {
        private readonly EvaluationExportEvaluationItemBaseModel _exportSettings;
        /// <summary>
        /// A disposed flag separate from the base class flag; it guards this class's cleanup of
        /// ThumbnailPlacement.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Holds EvaluationExportGroupViewModel instances typed as object for the view binding. It
        /// stays empty until Update fills it from the model or the view assigns a new collection.
        /// </summary>
        private ObservableCollection<object> _selectedGroups = new ObservableCollection<object>();

        public ObservableCollection<EvaluationExportGroupViewModel> AvailableGroups { get; private set; }

        public virtual string ImagesTitle => "Thumbnails (images)";

        protected EvaluationExportWorkspaceEvaluationItemBaseViewModel(
            EvaluationExportEvaluationItemBaseModel exportSettings,
            string itemName,
            bool imagePositionTableColumnSupported) : base(exportSettings, itemName)
        {
            // ThumbnailPlacement and CreateGroups both read these settings, so null is rejected
            // before either runs.
            if (exportSettings == null)
            {
                throw new ArgumentNullException(nameof(exportSettings));
            }

            _exportSettings = exportSettings;
            ThumbnailPlacement = new EvaluationExportThumbnailPlacementViewModel(exportSettings, imagePositionTableColumnSupported);
            ThumbnailPlacement.ErrorsChanged += ThumbnailPlacementOnErrorsChanged;
            // Groups are built here, but SelectedGroups stays empty until Update runs. Until then
            // AllGroupsSelected reads false, or true when there are no groups at all, because the
            // counts then match.
            CreateGroups();
        }

        private void ThumbnailPlacementOnErrorsChanged(object sender, DataErrorsChangedEventArgs dataErrorsChangedEventArgs)
        {
            OnErrorsChanged(dataErrorsChangedEventArgs.PropertyName);
        }

        public override bool HasErrors
        {
            get { return ThumbnailPlacement.HasErrors; }
        }

        /// <summary>
        /// The selection is rebuilt from the settings first, so the notifications that follow,
        /// including AllGroupsSelected, reflect the model's IsIncluded flags.
        /// </summary>
        public override void Update()
        {
            UpdateIncludedGroupsFromModel();

            RaisePropertyChanged(() => AvailableGroups);
            RaisePropertyChanged(() => IsMoreThanOneAvailableGroups);
            RaisePropertyChanged(() => ImagesIncluded);
            RaisePropertyChanged(() => IncludeExcludedData);
            RaisePropertyChanged(() => ThumbnailSizeIsEnabled);
            RaisePropertyChanged(() => SelectedImageSize);
            RaisePropertyChanged(() => SelectedColumnExportOption);
            RaisePropertyChanged(() => SelectedGroups);
            RaisePropertyChanged(() => AllGroupsSelected);
        }

        /// <summary>
        /// Replaces AvailableGroups with a new collection without raising a notification, so
        /// callers raise it themselves, as Update and the kinetics/affinity subclass do. Items
        /// already in SelectedGroups still refer to the earlier group instances.
        /// </summary>
        protected void CreateGroups()
        {
            AvailableGroups = new ObservableCollection<EvaluationExportGroupViewModel>(
                _exportSettings.VisibleGroupsSelection.Select(g => new EvaluationExportGroupViewModel(g)));
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "View sets value.")]
        public ObservableCollection<object> SelectedGroups
        {
            get { return _selectedGroups; }
            set
            {
                // Assignments are ignored unless IsCurrentlySelected is true, so the group flags
                // in the model change only through the entry marked as selected. The
                // AllGroupsSelected setter goes through this same check.
                if (!IsCurrentlySelected)
                {
                    return;
                }

                _selectedGroups = value;
                // The new selection is written into the model before notifying, so readers of the
                // settings see matching IsIncluded flags.
                UpdateIncludedGroupsInModel();
                RaisePropertyChanged(() => SelectedGroups);
                RaisePropertyChanged(() => AllGroupsSelected);
            }
        }

        /// <summary>
        /// Three-state value for a select-all box: true when the selection count equals the number
        /// of groups, null for a partial selection, and false for none. For example, 2 of 3
        /// selected gives null.
        /// </summary>
        public bool? AllGroupsSelected
        {
            get
            {
                if (_selectedGroups.Count == AvailableGroups.Count)
                {
                    return true;
                }

                if (_selectedGroups.Any())
                {
                    return null;
                }

                return false;
            }
            set
            {
                // A null value from the view changes nothing. True selects a new collection of
                // every available group and false clears the selection, both through the
                // SelectedGroups setter.
                if (value.HasValue)
                {
                    SelectedGroups = value.Value ? new ObservableCollection<object>(AvailableGroups) : new ObservableCollection<object>();
                }
            }
        }

        public ExportTableColumnOption SelectedColumnExportOption
        {
            get
            {
                return _exportSettings.TableColumnOption;
            }
            set
            {
                _exportSettings.TableColumnOption = value;
                RaisePropertyChanged(() => SelectedColumnExportOption);
            }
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

        /// <summary>
        /// The size choice is enabled only while images are included; the ImagesIncluded setter
        /// raises this name when the flag changes.
        /// </summary>
        public bool ThumbnailSizeIsEnabled => _exportSettings.ImagesIncluded;

        public bool ImagesIncluded
        {
            get { return _exportSettings.ImagesIncluded; }
            set
            {
                if (_exportSettings.ImagesIncluded == value)
                {
                    return;
                }

                _exportSettings.ImagesIncluded = value;
                RaisePropertyChanged(() => ImagesIncluded);
                RaisePropertyChanged(() => ThumbnailSizeIsEnabled);
            }
        }

        public bool IncludeExcludedData
        {
            get { return _exportSettings.IncludeExcludedData; }
            set
            {
                if (_exportSettings.IncludeExcludedData == value)
                {
                    return;
                }

                _exportSettings.IncludeExcludedData = value;
                RaisePropertyChanged(() => IncludeExcludedData);
            }
        }

        public EvaluationExportThumbnailPlacementViewModel ThumbnailPlacement { get; private set; }

        public bool IsMoreThanOneAvailableGroups => AvailableGroups.Count > 1;

        /// <summary>
        /// For each visible group, sets IsIncluded to true if any selected item has an equal
        /// GroupKey and to false otherwise. For example, groups A, B and C with A and C selected
        /// leave A and C included and B excluded. The foreach casts each selected object to
        /// EvaluationExportGroupViewModel.
        /// </summary>
        private void UpdateIncludedGroupsInModel()
        {
            foreach (EvaluationExportSettingsGroupSelectionModel group in _exportSettings.VisibleGroupsSelection)
            {
                bool corrAnalyteInSelection = false;
                foreach (EvaluationExportGroupViewModel model in _selectedGroups)
                {
                    if (group.GroupKey.Equals(model.GroupKey))
                    {
                        group.IsIncluded = true;
                        corrAnalyteInSelection = true;
                        break;
                    }
                }

                if (!corrAnalyteInSelection)
                {
                    group.IsIncluded = false;
                }
            }
        }

        /// <summary>
        /// The inverse of UpdateIncludedGroupsInModel. It clears the selection in place, then for
        /// each included settings group adds the first available group with an equal key; included
        /// groups with no matching AvailableGroups entry add nothing.
        /// </summary>
        private void UpdateIncludedGroupsFromModel()
        {
            _selectedGroups.Clear();

            foreach (EvaluationExportSettingsGroupSelectionModel group in _exportSettings.VisibleGroupsSelection)
            {
                foreach (EvaluationExportGroupViewModel availableGroup in AvailableGroups)
                {
                    if (group.GroupKey.Equals(availableGroup.GroupKey) && group.IsIncluded)
                    {
                        _selectedGroups.Add(availableGroup);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Detaches the relay handler before disposing ThumbnailPlacement, so the placement's event
        /// no longer references this view model. This runs only when disposing is true, and repeat
        /// calls return at the flag.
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
