/*
 * Backs the folder-items data grid: the current item list, single or multi selection, in-place
 * renaming, column sorting, and which columns and export buttons are visible. Work that needs the
 * rest of the screen goes out through the IFolderItemsGridCallback, covering selection changes,
 * renames, sort changes, bulk export and closing version history. The sort column lives on the
 * FolderItemsModel while the sort direction stays here, so callers that query the model read
 * IsAscending from this class. Derived visibility properties depend on ShowExtraColumns and
 * IsShowVersionHistory, and those setters raise notifications for each dependent property.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.AssayManagement.Enums;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Exceptions;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    public class FolderItemsGridViewModel : PropertyChangedNotifier
    {
        public FolderItemsGridViewModel(IFolderItemsGridCallback callback,
            FolderItemsModel folderItemsModel,
            RowSelectionMode rowSelectionMode,
            DelegateCommand dataGridDoubleClickCommand,
            DelegateCommand deleteSelectedItemCommand)
        {
            Callback = callback;
            FolderItemsModel = folderItemsModel;
            RowSelectionMode = rowSelectionMode;

            // Multi-selection storage exists only in Extended mode; in any other mode
            // SelectedItemsInCurrentFolder starts as null.
            _selectedItemsInCurrentFolder =
                rowSelectionMode == RowSelectionMode.Extended
                    ? new ObservableCollection<object>()
                    : null;

            DataGridDoubleClickCommand = dataGridDoubleClickCommand;
            DeleteSelectedItemCommand = deleteSelectedItemCommand;

            AllowRename = true;

            BeginRename = new DelegateCommand(BeginRenameItem);
            RenameSelected = new DelegateCommand(RenameSelectedItem);

            // Both bulk exports are forwarded to the callback, which decides what the shown items
            // are and how they are written.
            BulkExportCommand = new DelegateCommand(() => Callback.BulkExportShownItems());
            BulkExportWithFolderStructureCommand = new DelegateCommand(() => Callback.BulkExportShownItemsWithFolderStructure());
            
        }

        private IFolderItemsGridCallback Callback { get; }

        public ICommand DataGridDoubleClickCommand { get; protected set; }

        public DelegateCommand DeleteSelectedItemCommand { get; protected set; }

        private RowSelectionMode RowSelectionMode { get; }

        public bool IsExtendedRowSelectionMode => RowSelectionMode == RowSelectionMode.Extended;

        /// <summary>
        /// Holds the name from before editing; RollBackItemName copies it back into SelectedItem
        /// when a rename fails, so it must be set before the rename starts for the rollback to
        /// restore it.
        /// </summary>
        public string SelectedItemOriginalName { get; set; }

        private bool _showExtraColumns;
        private bool _isShowVersionHistory;

        private FolderItemViewModel _selectedItem;
        public FolderItemViewModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Reference comparison keeps a re-selection of the same object from notifying,
                // calling back or refreshing the delete command; a different object with equal
                // data still counts as a change.
                if (ReferenceEquals(_selectedItem, value))
                {
                    return;
                }

                _selectedItem = value;
                RaisePropertyChanged(() => SelectedItem);

                // The callback runs after the property notification, and the delete command's
                // CanExecute is refreshed last so the delete button can re-query whether it may
                // run for the new selection.
                Callback.SelectedItemChanged();
                DeleteSelectedItemCommand.RaiseCanExecuteChanged();
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public List<FolderItemViewModel> FolderItems { get; protected set; }

        public void SetFolderItems(List<FolderItemViewModel> folderItems, Guid? id = null)
        {
            FolderItems = folderItems;
            RaisePropertyChanged(() => FolderItems);

            // Reselection happens only for a non-empty id. If the id is not in the new list,
            // FirstOrDefault gives null and the selection is cleared; with no id the old
            // SelectedItem is left as it was, even if it is not in the new list.
            if (id != null && id != Guid.Empty)
            {
                SelectedItem = FolderItems?.FirstOrDefault(i => i.Id == id);
            }
        }

        private ObservableCollection<object> _selectedItemsInCurrentFolder;
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public ObservableCollection<object> SelectedItemsInCurrentFolder
        {
            get { return _selectedItemsInCurrentFolder; }
            set
            {
                // Equal contents, compared in order, count as no change, so no callback or
                // notification is raised; while the field is null, as in non-extended mode, any
                // value is accepted.
                if (_selectedItemsInCurrentFolder != null && _selectedItemsInCurrentFolder.SequenceEqual(value))
                {
                    return;
                }

                _selectedItemsInCurrentFolder = value;
                Callback.SelectedItemsInCurrentFolderChanged();

                RaisePropertyChanged(() => SelectedItemsInCurrentFolder);
            }
        }

        public void ClearSelectedItemsInCurrentFolder()
        {
            // If the current selection is already empty, SequenceEqual matches the new empty
            // collection and nothing is raised; otherwise the callback learns that the selection
            // was cleared.
            SelectedItemsInCurrentFolder = new ObservableCollection<object>();
        }

        public bool AllowRename { get; set; }
        
        public DelegateCommand BeginRename { get; private set; }
        public DelegateCommand RenameSelected { get; private set; }

        internal bool IsEditNameMode { get; set; }

        /// <summary>
        /// Only sets the flag; RenameSelectedItem ignores calls unless this has run first.
        /// </summary>
        internal void BeginRenameItem()
        {
            IsEditNameMode = true;
        }

        internal void RenameSelectedItem()
        {
            if (SelectedItem == null || !IsEditNameMode)
            {
                return;
            }

            try
            {
                // The edited text is already in SelectedItem.Name, so that value is trimmed and
                // validated; for example "  Assay A  " becomes "Assay A", and an all-space name
                // becomes empty and is rejected.
                var newName = SelectedItem.Name.Trim();
                if (string.IsNullOrWhiteSpace(newName))
                    throw new InvalidItemNameException(newName, "You must supply a name containing non-whitespace characters.");

                // Names are cut to 100 characters, so a 130-character name keeps its first 100;
                // the stored name is updated before the callback persists it.
                SelectedItem.Name = (newName.Length > 100) ? newName.Substring(0, 100) : newName;
                Callback.RenameSelectedItem(SelectedItem.BrowseDataItem, SelectedItem.Name);

                
            }
            catch (DatabaseUpdateFailedException)
            {
                // Only a failed database update or an invalid name restores the original name, and
                // the exception is rethrown for the caller to report; other exception types leave
                // the edited name in place.
                RollBackItemName();
                throw;
            }
            catch (InvalidItemNameException)
            {
                RollBackItemName();
                throw;
            }
            finally
            {
                // Edit mode ends on every path, success or failure, so the next rename needs
                // BeginRenameItem again.
                IsEditNameMode = false;
            }
        }

        private void RollBackItemName()
        {
            SelectedItem.Name = SelectedItemOriginalName;
        }

        /// <summary>
        /// Direction and header text are stored first, then the header is mapped to a sort column,
        /// with any unrecognised header (an empty string, say) falling to Name; the callback is
        /// told last so it reloads with all settings in place.
        /// </summary>
        public void Sort(string columnName, bool isAscending)
        {
            IsAscending = isAscending;
            SortColumnName = columnName;

            switch (columnName)
            {
                case "Name":
                    SortColumn = PagedListSortColumn.Name;
                    break;
                case "Date modified":
                    SortColumn = PagedListSortColumn.ModifiedDate;
                    break;
                case "Description":
                    SortColumn = PagedListSortColumn.Description;
                    break;
                case "Status":
                    SortColumn = PagedListSortColumn.Status;
                    break;
                case "Modified by":
                    SortColumn = PagedListSortColumn.ModifiedBy;
                    break;
                case "Type":
                    SortColumn = PagedListSortColumn.Type;
                    break;
                case "Software name":
                    SortColumn = PagedListSortColumn.CreatedInSoftwareName;
                    break;
                case "Software version":
                    SortColumn = PagedListSortColumn.CreatedInVersion;
                    break;
                case "Date created":
                    SortColumn = PagedListSortColumn.CreatedDate;
                    break;
                case "Created by":
                    SortColumn = PagedListSortColumn.CreatedBy;
                    break;
                case "Instrument type":
                    SortColumn = PagedListSortColumn.InstrumentType;
                    break;
                case "Instrument id":
                    SortColumn = PagedListSortColumn.InstrumentId;
                    break;
                case "Effective date":
                    SortColumn = PagedListSortColumn.EffectiveDate;
                    break;
                case "Revision":
                    SortColumn = PagedListSortColumn.Revision;
                    break;
                default:
                    SortColumn = PagedListSortColumn.Name;
                    break;
            }
            Callback.SortOrderChanged();
        }

        public string SortColumnName { get; set; }

        /// <summary>
        /// There is no backing field: reads and writes go to FolderItemsModel, so the model's own
        /// queries see the column chosen here.
        /// </summary>
        public PagedListSortColumn SortColumn { get => FolderItemsModel.SortColumn; set => FolderItemsModel.SortColumn = value; }

        /// <summary>
        /// Unlike SortColumn, the direction is kept only here, and callers pass it to queries
        /// themselves.
        /// </summary>
        public bool IsAscending { get; set; }

        public FolderItemsModel FolderItemsModel { get; private set; }

        private bool _nameVisible;

        public bool NameVisible
        {
            get => _nameVisible;
            set
            {
                _nameVisible = value;
                RaisePropertyChanged(() => NameVisible);
            }
        }

        private bool _publishedProcedureVersionVisible;
        public bool PublishedProcedureVersionVisible
        {
            get => _publishedProcedureVersionVisible;
            set
            {
                _publishedProcedureVersionVisible = value;
                RaisePropertyChanged(() => PublishedProcedureVersionVisible);
            }
        }

        private bool _statusVisible;

        public bool StatusVisible
        {
            get => _statusVisible;
            set
            {
                _statusVisible = value;
                RaisePropertyChanged(() => StatusVisible);
            }
        }

        private bool _instrumentTypeVisible;

        public bool InstrumentTypeVisible
        {
            get => _instrumentTypeVisible;
            set
            {
                _instrumentTypeVisible = value;
                RaisePropertyChanged(() => InstrumentTypeVisible);
                // InstrumentIdVisible is derived from this flag, so its notification is raised
                // too.
                RaisePropertyChanged(() => InstrumentIdVisible);
            }
        }

        /// <summary>
        /// True only when both the instrument type column and the extra columns are on.
        /// </summary>
        public bool InstrumentIdVisible => (_instrumentTypeVisible && _showExtraColumns);

        private bool _typeVisible;

        public bool TypeVisible
        {
            get => _typeVisible;
            set
            {
                _typeVisible = value;
                RaisePropertyChanged(() => TypeVisible);
            }
        }

        private bool _modifiedOnVisible;

        public bool ModifiedOnVisible
        {
            get => _modifiedOnVisible;
            set
            {
                _modifiedOnVisible = value;
                RaisePropertyChanged(() => ModifiedOnVisible);
            }
        }

        private bool _modifiedByVisible;

        public bool ModifiedByVisible
        {
            get => _modifiedByVisible;
            set
            {
                _modifiedByVisible = value;
                RaisePropertyChanged(() => ModifiedByVisible);
            }
        }

        public bool ShowExtraColumns
        {
            get => _showExtraColumns;
            set
            {
                // Setting the same value raises nothing. A real change notifies every property
                // computed from this flag: InstrumentIdVisible, VersionVisible, IsActionsVisible
                // and ShowExportButtons.
                if (_showExtraColumns == value)
                    return;
                _showExtraColumns = value;
                RaisePropertyChanged(() => ShowExtraColumns);
                RaisePropertyChanged(() => InstrumentIdVisible);
                RaisePropertyChanged(() => VersionVisible);
                RaisePropertyChanged(() => IsActionsVisible);
                RaisePropertyChanged(() => ShowExportButtons);
            }
        }

        private bool _createdByVisible;

        public bool CreatedByVisible
        {
            get => _createdByVisible;
            set
            {
                _createdByVisible = value;
                RaisePropertyChanged(() => CreatedByVisible);
            }
        }

        private bool _effectiveDateVisible;

        public bool EffectiveDateVisible
        {
            get => _effectiveDateVisible;
            set
            {
                _effectiveDateVisible = value;
                RaisePropertyChanged(() => EffectiveDateVisible);
            }
        }

        private bool _versionVisible;

        public bool VersionVisible
        {
            // The stored flag is ANDed with ShowExtraColumns, so setting it to true while extra
            // columns are hidden still reads false until they are shown.
            get => _versionVisible && ShowExtraColumns;
            set
            {
                _versionVisible = value;
                RaisePropertyChanged(() => VersionVisible);
            }
        }

        public bool IsShowVersionHistory
        {
            get => _isShowVersionHistory;
            set
            {
                // Entering or leaving version history changes IsActionsVisible and
                // ShowExportButtons, so both are notified after a real change.
                if (_isShowVersionHistory == value)
                    return;
                _isShowVersionHistory = value;
                RaisePropertyChanged(() => IsShowVersionHistory);
                RaisePropertyChanged(() => IsActionsVisible);
                RaisePropertyChanged(() => ShowExportButtons);
            }
        }
        /// <summary>
        /// Hides Export, Properties, Assign
        /// Note: being binding property, better with property
        /// </summary>
        public bool IsActionsVisible => !_isShowVersionHistory && ShowExtraColumns;

        /// <summary>
        /// Raises no change notification, so a new value reaches bindings on ShowExportButtons only
        /// when ShowExtraColumns or IsShowVersionHistory next changes.
        /// </summary>
        public bool HideShowMoreColumns { get; set; }

        /// <summary>
        /// True only when extra columns are shown, HideShowMoreColumns is false and version history
        /// is closed.
        /// </summary>
        public bool ShowExportButtons => _showExtraColumns && !HideShowMoreColumns && !_isShowVersionHistory;

        /// <summary>
        /// A new command object is built on each read; running it asks the callback to close
        /// version history.
        /// </summary>
        public DelegateCommand CloseVersionHistoryCommand => new DelegateCommand(() => Callback.CloseShowVersionHistory());

        public DelegateCommand BulkExportCommand { get; }

        public DelegateCommand BulkExportWithFolderStructureCommand { get; }
    }
}
