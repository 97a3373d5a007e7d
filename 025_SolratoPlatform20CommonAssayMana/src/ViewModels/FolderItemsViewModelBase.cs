/*
 * Drives a paged grid of folder items for one folder: it builds the grid, the pagination panel and
 * the open, delete and history commands, and takes grid callbacks through explicit interface
 * methods. Derived classes override Reload to fetch one page into FolderItems and then call the
 * base Reload, which hands the list and the current selection id to the grid. Folder, page and
 * sort changes all end in Reload, with keepPage telling whether to stay on the current page. Grid
 * selection flows into SelectedItem, which mirrors it into InfoPanelViewModel and refreshes
 * command state, so a derived class must assign InfoPanelViewModel before any selection change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.Pagination;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    /// <summary>
    /// Exported for composition and abstract, so concrete views such as MethodItemsViewModel supply
    /// the constructor arguments and a data-loading Reload.
    /// </summary>
    [Export]
    public abstract class FolderItemsViewModelBase: ValidatingViewModel, IFolderItemsGridCallback, IFolderItemEditCallback
    {
        public event EventHandler SelectedItemChanged;
        /// <summary>
        /// Folder tree used only by BulkExportShownItemsWithFolderStructure, which passes on its
        /// flattened folder list.
        /// </summary>
        private readonly FolderTreeViewModel _folderTreeViewModel;

        /// <summary>
        /// Convenience constructor that fixes the row selection mode to Single.
        /// </summary>
        protected FolderItemsViewModelBase(AssayManager assayManager, IDialogService dialogService, IProgressService progressService,
            SolratoSessionInfo securityHandler, bool enableDoubleClickOpen, FolderTreeViewModel folderTreeViewModel) :
            this(assayManager, dialogService, progressService, securityHandler, enableDoubleClickOpen, RowSelectionMode.Single, folderTreeViewModel)
        {
        }

        /// <summary>
        /// FolderItemsModel is created before the grid view model that receives it, and
        /// DoubleClickCommand is settled before the grid is built, so when double-click opening is
        /// off the grid receives null for it.
        /// </summary>
        protected FolderItemsViewModelBase(AssayManager assayManager, IDialogService dialogService, IProgressService progressService,
            SolratoSessionInfo securityHandler, bool enableDoubleClickOpen, RowSelectionMode rowSelectionMod, FolderTreeViewModel folderTreeViewModel)
        {
            _folderTreeViewModel = folderTreeViewModel;
            AssayManager = assayManager;
            DialogService = dialogService;
            ProgressService = progressService;
            SecurityHandler = securityHandler;
            FolderItemsModel = new FolderItemsModel(AssayManager);
            FolderItems = new List<FolderItemViewModel>();
            PaginationViewModel = new PaginationPanelViewModel(0);
            // Any page change in the pagination panel reloads while keeping the chosen page.
            PaginationViewModel.PageSelectionChanged += PageSelectionChanged;
            // Open is enabled only when CanOpenSelectedItem passes; the SelectedItem setter
            // re-evaluates it on every selection change.
            OpenSelected = new DelegateCommand(OpenSelectedItem,CanOpenSelectedItem);
            if (enableDoubleClickOpen)
            {
                DoubleClickCommand = OpenSelected;
            }
            // Delete has no can-execute check; DeleteSelectedItem itself returns early when
            // nothing is selected.
            DeleteSelected = new DelegateCommand(DeleteSelectedItem);
            ShowHistoryCommand = new DelegateCommand(ShowItemHistory);
            FolderItemsGridViewModel = new FolderItemsGridViewModel(this, FolderItemsModel, rowSelectionMod, DoubleClickCommand, DeleteSelected);
            FolderItemExporter = new FolderItemExporter(DialogService, ProgressService, securityHandler);
        }

        protected AssayManager AssayManager { get; set; }

        protected IDialogService DialogService { get; set; }

        protected IProgressService ProgressService { get; set; }

        protected SolratoSessionInfo SecurityHandler { get; set; }

        protected FolderItemViewModel SelectedFolderItem { get; set; }

        protected FolderItemExporter FolderItemExporter { get; }

        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Externally visible method is provided that has the same functionality but a different name.")]
        void IFolderItemsGridCallback.SelectedItemChanged()
        {
            SelectedItemChangedHandler();
        }

        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Externally visible method is provided that has the same functionality but a different name.")]
        void IFolderItemsGridCallback.SelectedItemsInCurrentFolderChanged()
        {
            SelectedItemsInCurrentFolderChangedHandler();
        }

        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Externally visible method is provided that has the same functionality but a different name.")]
        void IFolderItemsGridCallback.RenameSelectedItem(IBrowseDataItem item, string newName)
        {
            RenameSelectedFolderItem(item, newName);
        }

        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Externally visible method is provided that has the same functionality but a different name.")]
        void IFolderItemsGridCallback.SortOrderChanged()
        {
            // A new sort order reloads from the first page because keepPage is false.
            Reload(false);
        }

        private bool _isServiceMode;

        public FolderItemsModel FolderItemsModel { get; }

        public FolderItemsGridViewModel FolderItemsGridViewModel { get; set; }

        private PaginationPanelViewModel _paginationViewModel;

        public bool IsActive { get; set; }

        public PaginationPanelViewModel PaginationViewModel
        {
            get { return _paginationViewModel; }
            set
            {
                if (_paginationViewModel == value)
                {
                    return;
                }
                _paginationViewModel = value;
                RaisePropertyChanged(() => PaginationViewModel);
            }
        }

        /// <summary>
        /// Leaves history view by restoring the selection saved in ShowItemHistory, clearing the
        /// saved value and reloading from the first page. Assigning SelectedFolderItem directly
        /// bypasses the SelectedItem setter, so none of its notifications fire here; the reload
        /// only passes the restored item's id to the grid.
        /// </summary>
        public virtual void CloseShowVersionHistory()
        {
            SelectedFolderItem = SelectedItemBeforeItemHistoryShown;
            SelectedItemBeforeItemHistoryShown = null;
            IsShowHistory = false;
            Reload(false);
        }
        
        private bool _isShowHistory;

        /// <summary>
        /// ShowHistoryChanged fires, with null event args, only when the value actually changes.
        /// </summary>
        public virtual bool IsShowHistory
        {
            get { return _isShowHistory; }
            set
            {
                if(_isShowHistory== value)
                {
                    return;
                }
                _isShowHistory = value;
                ShowHistoryChanged?.Invoke(this, null);
            }
        }

        /// <summary>
        /// A public delegate field rather than an event, so outside code can also assign or invoke
        /// it directly.
        /// </summary>
        public EventHandler ShowHistoryChanged;
        /// <summary>
        /// Exports every item now in FolderItems using the session database's connection string,
        /// passing an empty folder list where the variant below passes the flattened folder tree.
        /// </summary>
        public void BulkExportShownItems()
        {
            SerializeFileExportHandler.SerializeItems(FolderItems.Select(x => x.BrowseDataItem).ToList(), DialogService, ProgressService,
                SecurityHandler.Database.ConnectionString, new List<FolderViewModel>());
        }

        /// <summary>
        /// Same export, but hands over the folder tree flattened into a list; _folderTreeViewModel
        /// must be non-null here.
        /// </summary>
        public void BulkExportShownItemsWithFolderStructure()
        {
            SerializeFileExportHandler.SerializeItems(FolderItems.Select(x => x.BrowseDataItem).ToList(), DialogService, ProgressService,
                SecurityHandler.Database.ConnectionString, _folderTreeViewModel.GetFoldersFlattened);
        }

        /// <summary>
        /// Assigning SelectedItem runs all the notification steps in its setter.
        /// </summary>
        protected virtual void SelectedItemChangedHandler()
        {
            SelectedItem = FolderItemsGridViewModel.SelectedItem;
        }

        protected virtual void SelectedItemsInCurrentFolderChangedHandler()
        {
        }

        /// <summary>
        /// The rename goes straight to the assay manager; FolderItems is not reloaded here.
        /// </summary>
        protected void RenameSelectedFolderItem(IBrowseDataItem item, string newName)
        {
            AssayManager.RenameSelectedItem(item, newName);
        }

        /// <summary>
        /// Derived Reload implementations replace the whole list; the protected setter raises
        /// nothing, so the base Reload raises the FolderItems notification itself.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public List<FolderItemViewModel> FolderItems { get; protected set; }
        
        public virtual FolderItemViewModel SelectedItem
        {
            get
            {
                return SelectedFolderItem;
            }
            set
            {
                // The check compares references, so re-selecting the same item raises nothing.
                if (SelectedFolderItem == value)
                {
                    return;
                }

                SelectedFolderItem = value;
                // Clearing the selection stores an empty string rather than null in the grid.
                FolderItemsGridViewModel.SelectedItemOriginalName = null != value
                    ? value.Name
                    : string.Empty;
                RaiseSelectedItemChanged();
                // InfoPanelViewModel is used without a null check, so it must be assigned before
                // the first selection change.
                InfoPanelViewModel.SelectedItems.Clear();

                if (SelectedItem != null)
                {
                    InfoPanelViewModel.SelectedItems.Add(SelectedItem);
                }
                // Refreshes command state so bound buttons re-query CanOpenSelectedItem; the
                // tooltip follows because it also depends on the selection.
                OpenSelected.RaiseCanExecuteChanged();
                DeleteSelected.RaiseCanExecuteChanged();
                RaisePropertyChanged(() => ToolTip);
            }
        }


        private void RaiseSelectedItemChanged()
        {
            // The .NET event fires first, then the binding notification for SelectedItem.
            SelectedItemChanged?.Invoke(this, EventArgs.Empty);
            RaisePropertyChanged(() => SelectedItem);
        }

        string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                if (_title == value)
                {
                    return;
                }
                _title = value;
                RaisePropertyChanged(()=> Title);
            }
        }

        private int _numberOfItems;

        public int NumberOfItems
        {
            get { return _numberOfItems; }
            set
            {
                if (_numberOfItems == value)
                {
                    return;
                }
                _numberOfItems = value;
                RaisePropertyChanged(()=> NumberOfItems);
            }
        }




        private Guid _selectedFolderId;

        public Guid SelectedFolderId
        {
            get { return _selectedFolderId; }
            set
            {
                // Same non-empty id: reload but keep the current page.
                if (value != Guid.Empty && _selectedFolderId==value )
                {
                    FolderChangeReload(true);
                }
                else if (value != Guid.Empty)
                {
                    // New non-empty id: stored before the reload so a derived Reload queries the
                    // new folder, starting again at the first page.
                    _selectedFolderId = value;
                    FolderChangeReload(false);
                }
                    //this might come from the item history version then you do not want to update the info by folder id
                else
                {
                    _selectedFolderId = value; 
                }
            }
        }

        public Guid LastSelectedItemFolderId { get; protected set; }

        public DelegateCommand DoubleClickCommand { get; }
        public DelegateCommand OpenSelected { get; }
        public DelegateCommand DeleteSelected { get; internal set; }
        public DelegateCommand ShowHistoryCommand { get; }
        /// <summary>
        /// Base step only: hands the current FolderItems and the selected item's id, null when
        /// none, to the grid, then notifies bindings. Derived overrides fill FolderItems first and
        /// call this last.
        /// </summary>
        public virtual void Reload(bool keepPage)
        {
            FolderItemsGridViewModel.SetFolderItems(FolderItems, SelectedItem?.Id);
            RaisePropertyChanged(()=> FolderItems);
        }

        public virtual void FolderChangeReload(bool keepPage)
        {
            Reload(keepPage);
        }

        /// <summary>
        /// Reloads after a folder-change event that may name an item to select; e must be null or a
        /// SelectedItemEventArgs, since the cast is unchecked. Example: args with id X reload
        /// keeping the page, then select the item with id X if it is on the loaded page; null args
        /// reload from the first page and select nothing.
        /// </summary>
        public void FolderChangeReload(EventArgs e)
        {
            var itemId = ((SelectedItemEventArgs)e)?.Id;
            Reload(itemId != null);
            if(!itemId.HasValue) { return; }
            var folderItem = FolderItems.FirstOrDefault(x => x.Id == itemId);
            if (folderItem != null) FolderItemsGridViewModel.SelectedItem = folderItem;
        }

        public string FolderPath { get; set; }

        public InfoPanelViewModel InfoPanelViewModel { get; set; }

        public bool IsServiceMode
        {
            get { return _isServiceMode; }
            set
            {
                if (_isServiceMode == value)
                {
                    return;
                }
                _isServiceMode = value;

                // Only items already in FolderItems get the new flag; items built later depend on
                // the derived class reading IsServiceMode.
                foreach (var folderItem in FolderItems)
                {
                    folderItem.IsServiceMode = _isServiceMode;
                }
            }
        }

        public static bool IsContolSoftware
        {
            // True when an entry assembly exists and its full display name contains "Control"
            // anywhere; GetEntryAssembly can return null, for example when the process was started
            // from unmanaged code.
            get { return Assembly.GetEntryAssembly() != null && Assembly.GetEntryAssembly().ToString().Contains("Control"); }
        }

        internal void PageSelectionChanged(object sender, EventArgs e)
        {
            Reload(true);
        }

        /// <summary>
        /// In the control software a run whose status string equals Running is refused with a
        /// message; everything else goes to the assay manager. When invoked through OpenSelected,
        /// CanOpenSelectedItem has already ensured SelectedItem is not null.
        /// </summary>
        protected virtual void OpenSelectedItem()
        {
          if (IsContolSoftware && SelectedItem.IsRunDataItem && SelectedItem.Status == RunState.Running.ToString())
          {
              DialogService.ShowMessageBoxInfo("The selected run is still running.\nPlease wait for the run to finish before opening or open it in the Evaluation software.");
              return;
          }
         AssayManager.OpenFolderItem(SelectedItem.BrowseDataItem);
        }

        // The Control Software can only open procedures, RunMethodDataItems and
        // runs from Solrato 8k or Solrato 8k+
        internal bool CanOpenSelectedItem()
        {
            // Outside the control software any selected item can be opened.
            if (!IsContolSoftware && SelectedItem != null) return true;

            // Inside it, only runs from the two listed instrument types, published procedures and
            // run method items can be opened, and nothing when no item is selected.
            return IsContolSoftware && SelectedItem != null
                   && ( (SelectedItem.IsRunDataItem
                        && (SelectedItem.InstrumentType == InstrumentType.Solrato8K ||
                            SelectedItem.InstrumentType == InstrumentType.Solrato8KPlus))
                     || SelectedItem.IsPublishedProcedureDataItem
                     || SelectedItem.IsRunMethodDataItem);
        }

        /// <summary>
        /// The warning covers the same 8K and 8K+ instruments that CanOpenSelectedItem allows.
        /// </summary>
        public string ToolTip
        {
            get
            {
                if (SelectedItem == null) return "Select item to open";

                // This check does not look at IsContolSoftware, so the warning text appears in any
                // host.
                if (SelectedItem.IsRunDataItem)
                {
                    if (SelectedItem.InstrumentType != InstrumentType.Solrato8K &&
                        SelectedItem.InstrumentType != InstrumentType.Solrato8KPlus)
                    {
                        return
                            "Other instrument types than Solrato 8K and Solrato 8K+ may only be opened in the Solrato Insight Evaluation Software";
                    }
                }

                return "Open selected item";
            }
        }

        /// <summary>
        /// A run with status Running is not deleted: the user is asked whether to wait, and only
        /// the answer No marks the run as failed through the assay manager and reloads. Other items
        /// are first deleted in the store, and only on success removed from FolderItems and
        /// reloaded.
        /// </summary>
        public virtual void DeleteSelectedItem()
        {
            if (SelectedItem == null) return;

            if (SelectedItem.IsRunDataItem)
            {
                if (SelectedItem.Status == RunState.Running.ToString())
                {
                    if (DialogService.ShowMessageBoxYesNo("It is not possible to delete ongoing runs with staus ‘Running’. Please wait for the run to finish.\n\nIn case of incorrect status due to communication problems, wait for unsaved data to be restored from the instrument computer.The Control Software should present an option to restore information to the database, and when this is done the run status will be updated.\n\nAs a final option, the status ‘Running’ can manually be changed to ‘Failed’.\nNote: Only force a change in run status when you are completely sure that the run is no longer running, and that the unsaved run data cannot be restored from the instrument computer. Otherwise you will lose information about the run.\n\nDo you want to wait for the run to finish/be restored? Otherwise, the status will be changed to ‘Failed’.") == DialogResponse.No)
                    {
                        AssayManager.ChangeRunToFailedState(SelectedItem.Id);
                        RaisePropertyChanged(() => FolderItems);
                        Reload(false);
                    }
                    return;
                }
            }

            if (!AssayManager.DeleteFolderItem(SelectedItem.BrowseDataItem)) return;
            // If the item is no longer in the list, no reload follows even though the store delete
            // succeeded.
            if (!FolderItems.Remove(SelectedItem)) return;
            RaisePropertyChanged(() => FolderItems);
            Reload(false);
        }

        private void ShowItemHistory()
        {
            // Saved before IsShowHistory fires ShowHistoryChanged, so handlers already see the
            // remembered item.
            SelectedItemBeforeItemHistoryShown = SelectedItem;
            IsShowHistory = true;
            Reload(false);
        }

        protected FolderItemViewModel SelectedItemBeforeItemHistoryShown { get; set; }

        public bool UpdateDescription(FolderItemViewModel folderItem, string newDescription)
        {
            // Returns the assay manager's result; FolderItems is left unchanged.
            return AssayManager.UpdateItemDescription(folderItem.BrowseDataItem, newDescription);
        }

        /// <summary>
        /// Disposes each item before clearing the list; a null or empty list is skipped.
        /// </summary>
        private void RemoveAllFolderItems()
        {
            if (FolderItems == null || FolderItems.Count == 0)
            {
                return;
            }

            foreach (var folderItem in FolderItems)
            {
                folderItem.Dispose();
            }
            FolderItems.Clear();
        }

        private bool _disposed;
        /// <summary>
        /// Unsubscribes from the pagination panel before disposing it, so no page event reaches
        /// this object afterwards; _disposed limits that cleanup to the first call, while the base
        /// Dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (null != PaginationViewModel)
                    {
                        PaginationViewModel.PageSelectionChanged -= PageSelectionChanged;
                        PaginationViewModel.Dispose();
                        PaginationViewModel = null;
                    }
                    RemoveAllFolderItems();
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
