/*
 * Backs the export options for one evaluation item by exposing its export settings model to the
 * UI. Image, size, column and excluded-data choices are written straight into the model and
 * announced through property-change notifications. The chosen groups are kept in a separate
 * collection of group view models. Assigning that collection sets the model's IsIncluded flags by
 * GroupKey, and Update reads those flags back before refreshing every binding. Validation errors
 * come only from the thumbnail placement child, whose ErrorsChanged events are relayed here.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.UtilityClasses;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.ViewModels
{
    public abstract class EvaluationExportWorkspaceEvaluationItemBaseViewModel : EvaluationExportWorkspaceBaseViewModel
    {
        #region Fields

        /// <summary>
        /// The settings model shared with the base class and the thumbnail placement view model;
        /// every setter below writes into it.
        /// </summary>
        private readonly EvaluationExportEvaluationItemBaseModel _exportSettings;

        private bool _disposed;

        #endregion

        #region Properties

        public ObservableCollection<EvaluationExportGroupViewModel> AvailableGroups { get; private set; }

        public virtual string ImagesTitle => "Thumbnails (images)";

        #endregion

        #region Constructors

        /// <summary>
        /// Throws ArgumentNullException for null settings. The thumbnail placement child is built
        /// from the same settings, and its ErrorsChanged subscription made here is removed in
        /// Dispose.
        /// </summary>
        protected EvaluationExportWorkspaceEvaluationItemBaseViewModel(EvaluationExportEvaluationItemBaseModel exportSettings, string itemName, bool imagePositionTableColumnSupported) : base(exportSettings, itemName)
        {
            if (exportSettings == null)
            {
                throw new ArgumentNullException(nameof(exportSettings));
            }

            _exportSettings = exportSettings;

            ThumbnailPlacement = new EvaluationExportThumbnailPlacementViewModel(exportSettings, imagePositionTableColumnSupported);
            ThumbnailPlacement.ErrorsChanged += ThumbnailPlacementOnErrorsChanged;

            // AvailableGroups is built from the visible groups here and is not rebuilt by Update.
            CreateGroups();
        }

        private void ThumbnailPlacementOnErrorsChanged(object sender, System.ComponentModel.DataErrorsChangedEventArgs dataErrorsChangedEventArgs)
        {
            // Re-raises the child's error change under the same property name, so bindings on this
            // view model query errors again.
            OnErrorsChanged(dataErrorsChangedEventArgs.PropertyName);
        }

        public override bool HasErrors => ThumbnailPlacement.HasErrors;

        #endregion

        #region Methods

        /// <summary>
        /// The selection is reloaded from the model first, so the SelectedGroups and
        /// AllGroupsSelected notifications reflect the model's current IsIncluded flags.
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

        protected void CreateGroups()
        {
            // Creates one group view model per visible group entry, in the model's order.
            AvailableGroups = new ObservableCollection<EvaluationExportGroupViewModel>(
                _exportSettings.VisibleGroupsSelection.Select(g => new EvaluationExportGroupViewModel(g)));
        }

        public ObservableCollection<object> SelectedGroups
        {
            get
            {
                return _selectedGroups;
            }
            set
            {
                // Assignments made while IsCurrentlySelected is false are dropped, leaving both
                // the field and the model unchanged.
                if (IsCurrentlySelected)
                {
                    _selectedGroups = value;
                    UpdateIncludedGroupsInModel();

                    RaisePropertyChanged(() => SelectedGroups);
                    RaisePropertyChanged(() => AllGroupsSelected);
                }
            }
        }

        /// <summary>
        /// Tri-state summary of the selection. With 3 available groups, selecting 3 gives true, 1
        /// gives null and 0 gives false; with no groups at all, 0 equals 0 and the result is true.
        /// The setter ignores null, selects every group for true and clears the selection for
        /// false. It goes through SelectedGroups, so the IsCurrentlySelected check and the model
        /// update still apply.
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
                if (value != null)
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
            get
            {
                return _exportSettings.ImageSize;
            }
            set
            {
                _exportSettings.ImageSize = value;

                RaisePropertyChanged(() => SelectedImageSize);
            }
        }

        /// <summary>
        /// Thumbnail size is editable only while images are included, which is why the
        /// ImagesIncluded setter also notifies this property.
        /// </summary>
        public bool ThumbnailSizeIsEnabled => _exportSettings.ImagesIncluded;

        public bool ImagesIncluded
        {
            get
            {
                return _exportSettings.ImagesIncluded;
            }
            set
            {
                // Returning on an unchanged value avoids writing the model and raising
                // notifications again.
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
            get
            {
                return _exportSettings.IncludeExcludedData;
            }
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
        /// For each visible model entry, IsIncluded becomes true if a selected group has the same
        /// GroupKey under ordinal comparison, and false otherwise. Every selected object must be an
        /// EvaluationExportGroupViewModel, or the cast throws InvalidCastException.
        /// </summary>
        private void UpdateIncludedGroupsInModel()
        {
            foreach (var item in _exportSettings.VisibleGroupsSelection)
            {
                var found = false;
                foreach (var group in _selectedGroups)
                {
                    if (item.GroupKey.Equals(((EvaluationExportGroupViewModel)group).GroupKey, StringComparison.Ordinal))
                    {
                        item.IsIncluded = true;
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    item.IsIncluded = false;
                }
            }
        }

        /// <summary>
        /// Refills the existing collection in place instead of replacing it. A group is added when
        /// its matching model entry is IsIncluded, so the selection follows the model's order.
        /// </summary>
        private void UpdateIncludedGroupsFromModel()
        {
            _selectedGroups.Clear();

            foreach (var item in _exportSettings.VisibleGroupsSelection)
            {

                foreach (var group in AvailableGroups)
                {
                    if (item.GroupKey.Equals(group.GroupKey, StringComparison.Ordinal) && item.IsIncluded)
                    {
                        _selectedGroups.Add(group);
                        break;
                    }
                }
             }
        }

        /// <summary>
        /// The guard makes repeated calls do nothing. The child is unsubscribed and disposed only
        /// when disposing is true, and the base class is disposed in both cases.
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

            _disposed = true;

            base.Dispose(disposing);
        }

        #endregion

        #region EvaluationExportGroupsSelection

        /// <summary>
        /// Starts empty. The SelectedGroups setter replaces this collection, while
        /// UpdateIncludedGroupsFromModel changes it in place.
        /// </summary>
        private ObservableCollection<object> _selectedGroups = new ObservableCollection<object>();

        #endregion
    }
}
