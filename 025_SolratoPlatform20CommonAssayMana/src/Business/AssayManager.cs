/*
 * Sits between the assay-management views and the data service. It keeps two lazily built folder
 * trees, one for ordinary folders and one for published folders, and can rebuild them without
 * losing the user's selection or expanded nodes. It runs save, rename, move, delete and
 * description dialogs and turns each browse-data item type into the matching service call. It also
 * raises events that ask other parts of the program to open or close items. Most operations go
 * through one shared service instance, which ResetAssayManagerService replaces and Dispose
 * releases. Description updates and failed-run marking open their own short-lived service.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Solrato.Platform20.Common.AssayManagement.Enums;
using Solrato.Platform20.Common.AssayManagement.Events;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Resources.Exceptions;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Interfaces;
using Solrato.Platform20.DAL.Entity.Models;
using Run = Solrato.Platform20.DAL.Entity.Models.Run;


namespace Solrato.Platform20.Common.AssayManagement.Business
{
    /// <summary>
    /// Exported for composition; the constructor marked ImportingConstructor below is the one the
    /// container uses, and the parameterless one is only for direct construction.
    /// </summary>
    [System.ComponentModel.Composition.Export]
    public class AssayManager : IDisposable
    {
        #region Private fields
        /// <summary>
        /// Shared data service used by most methods. ResetAssayManagerService replaces it and
        /// Dispose nulls it, so nothing should cache this reference across those calls.
        /// </summary>
        private AssayManagerService _assayManagerService;

        /// <summary>
        /// Built on first read of FolderTreeModel and then kept and refreshed in place rather than
        /// recreated.
        /// </summary>
        private FolderTreeModel _folderTreeModel;
        /// <summary>
        /// Published-folder counterpart of _folderTreeModel, built lazily by
        /// PublishedFolderTreeModel.
        /// </summary>
        private FolderTreeModel _publishedFolderTreeModel;
        private readonly ILogHandler _logHandler;
        #endregion

        #region Public Events
        /// <summary>
        /// Raised by OpenFolderItem and OpenFolderItemVersion, and only after the resource check
        /// passes or the user chooses to proceed.
        /// </summary>
        public event EventHandler<OpenAndCloseFolderItemEventArgs> OpenFolderItemRequested;
        /// <summary>
        /// Raised at the end of DeleteFolderItem after the user confirms, whether or not the delete
        /// succeeded.
        /// </summary>
        public event EventHandler<OpenAndCloseFolderItemEventArgs> CloseFolderItemRequested;
        /// <summary>
        /// Raised once by ResetAssayManagerService right after the new service is created, and
        /// again whenever that service reports ContextRenewed.
        /// </summary>
        public event Action OnContextRenew;
        #endregion

        #region public constructors
        [System.ComponentModel.Composition.ImportingConstructor]
        public AssayManager(AssayManagerService assayManagerService, 
            IDialogService dialogService,
            IProgressService progressService,
            ISecurityHandler securityHandler, 
            ILogHandler logHandler)
        {
            // The logger is the only mandatory dependency; the service and the other handlers are
            // stored as given, even when they are null.
            _logHandler = logHandler ?? throw new ArgumentNullException(nameof(logHandler));
            _logHandler.GetLogger(GetType()).Debug("Creating AssayManager");
            _assayManagerService = assayManagerService;
            DialogService = dialogService;
            ProgressService = progressService;
            SecurityHandler = securityHandler;
        }
        /// <summary>
        /// Leaves the service, logger and handlers null. Methods that touch them need the internal
        /// properties set or ResetAssayManagerService called first, and ResetAssayManagerService
        /// itself needs SecurityHandler.
        /// </summary>
        public AssayManager() {}
        #endregion

        #region Virtual Infrastructure for tests
        /// <summary>
        /// Lazy: the first read creates the model and loads all folders from the database. Later
        /// reads return the same instance, which RefreshFolderTreeModelFromDatabase reloads in
        /// place.
        /// </summary>
        public virtual FolderTreeModel FolderTreeModel
        {
            get
            {
                if (_folderTreeModel == null)
                {
                    _folderTreeModel = new FolderTreeModel();
                    ReadFoldersFromDatabase(_folderTreeModel);
                }
                return _folderTreeModel;
            }
        }

        /// <summary>
        /// Same lazy pattern as FolderTreeModel, filled from the published-folder set instead.
        /// </summary>
        public virtual FolderTreeModel PublishedFolderTreeModel
        {
            get
            {
                if (_publishedFolderTreeModel == null)
                {
                    _publishedFolderTreeModel = new FolderTreeModel();
                    ReadPublishedFoldersFromDatabase(_publishedFolderTreeModel);
                }
                return _publishedFolderTreeModel;
            }
        }
        

        internal IDialogService DialogService
        {
            get;
            set;
        }

        internal IProgressService ProgressService
        {
            get;
            set;
        }

        internal ISecurityHandler SecurityHandler
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Throws if SecurityHandler was never set, for example after the parameterless
        /// constructor.
        /// </summary>
        public string GetSecurityHandlerConnectionString()
        {
            return SecurityHandler.DatabaseConnectionString;
        }

        public List<Instrument> InstrumentList => _assayManagerService.InstrumentList();

        public List<SolratoUser> UserList => _assayManagerService.UserList();

        /// <summary>
        /// Stores the predicates built from the search parameters in PredicateBuilder.
        /// GetPagedSearchResults reads them, so this must run before paging search results.
        /// </summary>
        public void PerformSearch(SearchParameters searchParameters)
        {
            PredicateBuilder.MakePredicates(this, searchParameters);
        }

        public virtual RunBrowseData GetRun(Guid runId)
        {
            var run = _assayManagerService.GetRun(runId);
            return BrowseDataMapper.CreateRunBrowseData(run);
        }
        #region public methods
        /// <summary>
        /// Reloading rebuilds the tree from the database, so the selection and expansion state are
        /// recorded as folder ids beforehand and applied again by id afterwards.
        /// </summary>
        public virtual void RefreshFolderTreeModelFromDatabase()
        {
            IFolder selectedFolderBeforeRefresh = FolderTreeModel.SelectedFolder;

            // Materialised with ToList so the id list is fixed before the tree is regenerated.
            List<Guid> expandedFolders = FolderTreeModel.GetFoldersInFlatList.Where(f => f.IsExpanded).Select(f => f.FolderId).ToList();

            // Reloads into the same model instance, so bindings to FolderTreeModel stay valid.
            ReadFoldersFromDatabase(FolderTreeModel);

            if (selectedFolderBeforeRefresh != null)
            {
                // Matches by FolderId; if the previously selected folder was deleted meanwhile,
                // FirstOrDefault sets the selection to null.
                FolderTreeModel.SelectedFolder = FolderTreeModel.GetFoldersInFlatList.FirstOrDefault(x => x.FolderId == selectedFolderBeforeRefresh.FolderId);
            }

            // Only sets IsExpanded to true; folders that were collapsed keep whatever state the
            // rebuild gave them, and ids that no longer exist are simply ignored.
            foreach (var item in FolderTreeModel.GetFoldersInFlatList)
            {
                if (expandedFolders.Contains(item.FolderId))
                {
                    item.IsExpanded = true;
                }
            }
        }

        /// <summary>
        /// Mirrors RefreshFolderTreeModelFromDatabase for the published-folder tree, keeping the
        /// selection and expanded folders by FolderId across the reload.
        /// </summary>
        public virtual void RefreshPublishedFolderTreeModelFromDatabase()
        {
            IFolder selectedFolderBeforeRefresh = PublishedFolderTreeModel.SelectedFolder;

            List<Guid> expandedFolders = PublishedFolderTreeModel.GetFoldersInFlatList.Where(f => f.IsExpanded).Select(f => f.FolderId).ToList();

            ReadPublishedFoldersFromDatabase(PublishedFolderTreeModel);

            if (selectedFolderBeforeRefresh != null)
            {
                PublishedFolderTreeModel.SelectedFolder = PublishedFolderTreeModel.GetFoldersInFlatList.FirstOrDefault(x => x.FolderId == selectedFolderBeforeRefresh.FolderId);
            }

            foreach (var item in PublishedFolderTreeModel.GetFoldersInFlatList)
            {
                if (expandedFolders.Contains(item.FolderId))
                {
                    item.IsExpanded = true;
                }
            }
        }

        private void ReadFoldersFromDatabase(FolderTreeModel folderTreeModel)
        {
            // The service result is copied into a List of IFolder because GenerateRootFolder takes
            // the interface type.
            folderTreeModel.GenerateRootFolder(new List<IFolder>(_assayManagerService.AllFolders()));
        }

        private void ReadPublishedFoldersFromDatabase(FolderTreeModel folderTreeModel)
        {
            folderTreeModel.GenerateRootFolder(new List<IFolder>(_assayManagerService.AllPublishedFolders()));
        }

        /// <summary>
        /// Commits through the shared service. AddService, DeleteFolder, DeletePublishedFolder and
        /// the move methods do not call Save themselves.
        /// </summary>
        public void SaveDataService()
        {
            _assayManagerService.Save();
        }

        /// <summary>
        /// The existence checks are scoped to one folder, so the same name can exist in different
        /// folders.
        /// </summary>
        public bool CheckIfEvaluationNameExists(string name, Guid folderId)
        {
            return _assayManagerService.CheckIfEvaluationNameExists(name, folderId);
        }

        public bool CheckIfEvaluationMethodNameExists(string name, Guid folderId)
        {
            return _assayManagerService.CheckIfEvalMethodExists(name, folderId);
        }

        public bool CheckIfRunNameExists(string name, Guid folderId)
        {
            return _assayManagerService.CheckIfRunNameExists(name, folderId);
        }

        public bool CheckIfRunMethodNameExists(string name, Guid folderId)
        {
            return _assayManagerService.CheckIfControlMethodExists(name, folderId);
        }
        
        /// <summary>
        /// Uses the four predicates stored by the last PerformSearch call; the DAL page is then
        /// mapped to browse-data items.
        /// </summary>
        public virtual PagedList<IBrowseDataItem> GetPagedSearchResults(int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder)
        {
            return BrowseDataMapper.MapBrowseDataItem(_assayManagerService.GetPagedSearchResults(skip, take, sortColumn, ascendingOrder
                , PredicateBuilder.RunPredicate
                , PredicateBuilder.MethodPredicate
                , PredicateBuilder.EvalPredicate
                , PredicateBuilder.EvalMethodPredicate));
        }

        public virtual PagedList<RunMethodBrowseData> GetPagedMethodTemplateByFolderIdService(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder, bool isServiceMode)
        {
            return BrowseDataMapper.MapToRunMethodBrowseDataFromDalData(_assayManagerService.GetPagedMethodTemplateByFolderId(selectedFolderId, skip, take, sortColumn, ascendingOrder, isServiceMode));
        }

        public virtual PagedList<RunBrowseData> GetPagedRunsByFolderIdService(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder, bool isServiceMode, GxPItemsMode gxPItemsMode)
        {
            // The UI-level GxPItemsMode is converted to the DAL enum by member name, so both enums
            // need matching member names.
            return BrowseDataMapper.MapToRunBrowseDataFromDalData(_assayManagerService.GetPagedRunsByFolderId(selectedFolderId, skip, take, sortColumn, ascendingOrder, isServiceMode, EnumConverter.MapByName<GxPItemsModeDal>(gxPItemsMode)));
        }

        public virtual PagedList<EvaluationBrowseData> GetPagedEvaluationsByFolderIdService(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder, bool isServiceMode, GxPItemsMode gxPItemsMode)
        {
            return BrowseDataMapper.MapToEvaluationBrowseDataFromDalData(_assayManagerService.GetPagedEvaluationsByFolderId(selectedFolderId, skip, take, sortColumn, ascendingOrder, isServiceMode, EnumConverter.MapByName<GxPItemsModeDal>(gxPItemsMode)));
        }

        public virtual PagedList<EvaluationBrowseData> GetPagedEvaluationVersionsService(Guid selectedEvaluationId, int skip, int take)
        {
            return BrowseDataMapper.MapToEvaluationBrowseDataFromDalData(_assayManagerService.GetPagedEvaluationVersions(selectedEvaluationId, skip, take));
        }

        public virtual PagedList<EvaluationMethodBrowseData> GetPagedEvaluationsTemplateByFolderIdService(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder)
        {
            return BrowseDataMapper.MapToEvaluationMethodBrowseDataFromDalData(_assayManagerService.GetPagedEvaluationTemplateByFolderId(selectedFolderId, skip, take, sortColumn, ascendingOrder));
        }

        public virtual PagedList<PublishedProcedureBrowseData> GetPagedActivePublishedProcedureByFolderIdService(Guid selectedFolderId, int skip, int take, PagedListSortColumnDal sortColumn, bool ascendingOrder)
        {
            return BrowseDataMapper.MapToPublishedProcedureBrowseDataFromDalData(_assayManagerService.GetPagedActivePublishedProceduresByFolderId(selectedFolderId, skip, take, sortColumn, ascendingOrder));
        }

        /// <summary>
        /// Returns DAL PublishedProcedure entities unmapped, unlike the other paged queries. The
        /// only change is the display status set on each procedure's published versions.
        /// </summary>
        public virtual PagedList<PublishedProcedure> GetPagedPublishedProcedureByFolderIdService(Guid selectedFolderId,
            int skip,
            int take,
            PagedListSortColumnDal sortColumn,
            bool ascendingOrder)
        {
            PagedList<PublishedProcedure> pagedList = _assayManagerService.GetPagedPublidshedProceduresByFolderId(selectedFolderId, skip, take, sortColumn, ascendingOrder);
            foreach (var procedure in pagedList.Entities)
            {
                PublishedProcedureService.SetPublishedVersionDisplayStatus(procedure.PublishedVersions);
            }
            return pagedList;
        }

        public void AddService(Folder folder)
        {
            _assayManagerService.Add(folder);
        }

        public void AddService(PublishedFolder folder)
        {
            _assayManagerService.Add(folder);
        }

        public bool IsInAddedStateService(object poco)
        {
            return _assayManagerService.IsInAddedState(poco);
        }

        public void UndoChangesService()
        {
            _assayManagerService.UndoChanges();
        }

        /// <summary>
        /// Accepts only a Folder; a null argument or any other IFolder implementation fails the
        /// cast and throws ArgumentNullException.
        /// </summary>
        public bool DeleteFolder(IFolder folderToDelete)
        {
            var folder = folderToDelete as Folder;
            if (folder == null)
            {
                throw new ArgumentNullException(nameof(folderToDelete));
            }

            // A folder that still holds data is kept: the user is told why and false is returned
            // without touching the service.
            if (_assayManagerService.CheckIfFolderUsed(folder))
            {
                DialogService.ShowMessageBoxInfo("Folder holds data, not possible to delete.");
                return false;
            }
            // Marks the folder for removal in the shared service; it is committed only when the
            // service is saved.
            _assayManagerService.Remove(folder);
            return true;
        }

        /// <summary>
        /// Same rule as DeleteFolder, applied to PublishedFolder and the published-folder usage
        /// check.
        /// </summary>
        public bool DeletePublishedFolder(IFolder folderToDelete)
        {
            var folder = folderToDelete as PublishedFolder;
            if (folder == null)
            {
                throw new ArgumentNullException(nameof(folderToDelete));
            }

            if (_assayManagerService.CheckIfPublishedFolderUsed(folder))
            {
                DialogService.ShowMessageBoxInfo("Folder holds data, not possible to delete.");
                return false;
            }
            _assayManagerService.Remove(folder);
            return true;
        }
        #endregion
        
        /// <summary>
        /// Delete and re-create assay manager service to prevent exceptions caused by stale data across views.
        /// </summary>
        public virtual void ResetAssayManagerService()
        {
            _assayManagerService?.Dispose(); // kill client view service
            // Built from the security handler's connection string, so SecurityHandler must be set
            // before a reset.
            _assayManagerService = new AssayManagerService(SecurityHandler.DatabaseConnectionString);
            _assayManagerService.ContextRenewed += OnContextRenewed;
            // Fires the renewal notification at once, so OnContextRenew subscribers learn about
            // the new service even before it renews on its own.
            OnContextRenewed(_assayManagerService);
        }

        protected void OnContextRenewed(AssayManagerService service)
        {
            OnContextRenew?.Invoke();
        }

        public virtual MethodTemplate CopyMethod(MethodTemplate source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));

            // Copies by round-tripping the source through its Configuration() into a new
            // MethodTemplate instead of sharing the instance.
            return new MethodTemplate(source.Configuration());
        }

        /// <summary>
        /// Changes the method's folder, name and description only when the dialog is confirmed.
        /// Cancelling returns false and leaves the method untouched. The name is not checked for
        /// uniqueness here, unlike SaveRunDialog.
        /// </summary>
        public bool SaveMethodDialog(MethodTemplate method, IControlService controlService, bool isServiceMode)
        {
            if (controlService == null) throw new ArgumentNullException(nameof(controlService));

            if (method == null) throw new ArgumentNullException(nameof(method));

            using (var smvm = new SaveDialogViewModel(this
                , DialogService
                , ProgressService
                , SecurityHandler
                , method.Name
                , method.Description
                , SaveDialogType.Method
                , isServiceMode
                , true))
            {
                // ShowModalDialog returns a nullable bool; only an explicit true counts as
                // confirmation.
                if (DialogService.ShowModalDialog(smvm) == true)
                {
                    // The folder entity is fetched through the caller's control service, using the
                    // id of the folder selected in the dialog's tree.
                    method.Folder = controlService.GetFolder(smvm.FolderTreeViewModel.SelectedFolder.Id);
                    method.Name = smvm.ItemName;
                    method.Description = smvm.ItemDescription;
                    return true;
                }
            }
            return false;
        }

        public static MethodTemplate CreateMethod(string filePath)
        {
            return new MethodTemplate(filePath);
        }

        public void OpenFolderItem(IBrowseDataItem item)
        {
            // The busy cursor is shown before the resource check, which may still stop the open if
            // the user cancels the warning.
            BusyMouseCursor.Show();

            if (!CheckAvailableResourcesOk())
            {
                return;
            }

            RaiseOpenFolderItemRequested(new OpenAndCloseFolderItemEventArgs(item));
        }

        /// <summary>
        /// Passes the requested version number along with the item. Apart from that it behaves like
        /// OpenFolderItem.
        /// </summary>
        public void OpenFolderItemVersion(IBrowseDataItem item, int versionNumber)
        {
            if (!CheckAvailableResourcesOk())
            {
                return;
            }

            RaiseOpenFolderItemRequested(new OpenAndCloseFolderItemEventArgs(item, versionNumber));
        }

        public void ChangeRunToFailedState(Guid runId)
        {
            // Uses its own short-lived service and saves it at once, so this change is committed
            // apart from whatever is pending in the shared service.
            using (var assayManagerService = new AssayManagerService(SecurityHandler.DatabaseConnectionString))
            {
                assayManagerService.ChangeRunToFailedState(runId);
                assayManagerService.Save();
            }
        }

        /// <summary>
        /// Returns false without asking when the item is null or has an empty id. Otherwise the
        /// user must answer Yes before anything is deleted.
        /// </summary>
        public bool DeleteFolderItem(IBrowseDataItem item)
        {
            if (item == null || item.Id == Guid.Empty)
            {
                return false;
            }

            // Example: a run named "Run A" whose TypeDisplayString is "Run" gives "Are you sure
            // you want to remove the run", a line break, "Run A?", another line break and the
            // warning sentence.
            var questionRemove = String.Format(CultureInfo.CurrentCulture,
                "Are you sure you want to remove the {0}{1}{2}?{3}It will be deleted permanently and not possible to recover.", item.TypeDisplayString.ToLower(CultureInfo.CurrentCulture), Environment.NewLine, item.Name, Environment.NewLine);

            if (DialogService.ShowMessageBoxYesNo(questionRemove) != DialogResponse.Yes)
            {
                return false;
            }

            BusyMouseCursor.Show();

            bool deleteSuccess = false;

            // The concrete browse-data type decides which delete is called. Any other type, such
            // as a published procedure, leaves deleteSuccess false.
            if (item is RunMethodBrowseData)
            {
                deleteSuccess = _assayManagerService.DeleteMethodTemplate(item.Id);
            }
            else if (item is RunBrowseData)
            {
                string errorMessage = string.Empty;
                // Run deletion returns an error text through the ref argument. Any non-empty text
                // is shown as a warning, whatever the returned success value.
                deleteSuccess = _assayManagerService.DeleteRun(item.Id, ref errorMessage);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    DialogService.ShowMessageBoxWarning(errorMessage);

                }
            }
            else if (item is EvaluationBrowseData)
            {
                deleteSuccess = _assayManagerService.DeleteEvaluation(item.Id);
            }
            else if (item is EvaluationMethodBrowseData)
            {
                deleteSuccess = _assayManagerService.DeleteEvaluationTemplate(item.Id);
            }

            // Listeners are asked to close the item even when the delete failed or the type was
            // not handled.
            RaiseCloseIFolderItemRequested(new OpenAndCloseFolderItemEventArgs(item));
            return deleteSuccess;
        }

        /// <summary>
        /// Dispatches the rename by browse-data type and then saves the shared service. Unknown
        /// types still reach Save with no rename queued.
        /// </summary>
        public void RenameSelectedItem(IBrowseDataItem item, string newName)
        {
            if (item == null) return;
            var service = _assayManagerService;

            if (item is RunMethodBrowseData)
            {
                service.RenameMethodTemplate(item.Id, newName);
            }
            else if (item is RunBrowseData)
            {
                service.RenameRun(item.Id, newName);
            }
            else if (item is EvaluationBrowseData)
            {
                service.RenameEvaluation(item.Id, newName);
            }
            else if (item is EvaluationMethodBrowseData)
            {
                service.RenameEvaluationTemplate(item.Id, newName);
            }
            service.Save();
        }

        /// <summary>
        /// Returns false only when a run is still running; then nothing is updated or saved. Every
        /// other case returns true, including a null item and unhandled types.
        /// </summary>
        public bool UpdateItemDescription(IBrowseDataItem item, string newDescription)
        {
            if (item == null) return true; //die gracefully
            // A separate service is opened and disposed here, so the description update is saved
            // on its own rather than through the shared service.
            using (var service = new AssayManagerService(SecurityHandler.DatabaseConnectionString))
            {
                if (item is RunMethodBrowseData)
                {
                    service.UpdateMethodTemplateDescription(item.Id, newDescription);
                }
                else if (item is RunBrowseData)
                {
                    // The running-state check is done before any update, so a running run's
                    // description is never changed.
                    if (service.IsRunInRunningState(item.Id))
                    {
                        DialogService.ShowMessageBoxInfo("The selected run is still running. \n Please wait for the run to finish before updating the description.");
                        return false;
                    }
                    service.UpdateRunDescription(item.Id, newDescription);
                }
                else if (item is EvaluationBrowseData)
                {
                    service.UpdateEvaluationDescription(item.Id, newDescription);
                }
                else if (item is EvaluationMethodBrowseData)
                {
                    service.UpdateEvaluationTemplateDescription(item.Id, newDescription);
                }
                service.Save();
            }
            return true;
        }

        /// <summary>
        /// Handles five browse-data types, including published procedures; null or other types do
        /// nothing. No Save is called here.
        /// </summary>
        public void MoveFolderItemToFolder(IBrowseDataItem dataToMove, Guid toFolderId)
        {
            if (dataToMove == null) return;

            if (dataToMove is RunMethodBrowseData)
            {
                _assayManagerService.MoveMethodTemplateToFolder(dataToMove.Id, toFolderId);
            }
            else if (dataToMove is RunBrowseData)
            {
                _assayManagerService.MoveRunToFolder(dataToMove.Id, toFolderId);
            }
            else if (dataToMove is EvaluationBrowseData)
            {
                _assayManagerService.MoveEvaluationToFolder(dataToMove.Id, toFolderId);
            }
            else if (dataToMove is EvaluationMethodBrowseData)
            {
                _assayManagerService.MoveEvaluationTemplateToFolder(dataToMove.Id, toFolderId);
            }
            else if (dataToMove is PublishedProcedureBrowseData)
            {
                _assayManagerService.MovePublishedProcedureToFolder(dataToMove.Id, toFolderId);
            }
        }

        /// <summary>
        /// Moves a whole folder under another. An empty id on either side makes the call a silent
        /// no-op.
        /// </summary>
        public void MoveFolderItemToFolder(Guid folderToMoveId, Guid toFolderId)
        {
            if (folderToMoveId == Guid.Empty ||
                toFolderId == Guid.Empty)
            {
                return;
            }

            _assayManagerService.MoveFolderToFolder(folderToMoveId, toFolderId);
        }

        public void MovePublishedFolderItemToPublishedFolder(Guid folderToMoveId, Guid toFolderId)
        {
            if (folderToMoveId == Guid.Empty ||
                toFolderId == Guid.Empty)
            {
                return;
            }

            _assayManagerService.MovePublishedFolderToPublishedFolder(folderToMoveId, toFolderId);
        }

        /// <summary>
        /// Returns true when no limits are configured or both limits are met. Otherwise it asks the
        /// user, and returns true only if they choose Proceed.
        /// </summary>
        public bool CheckAvailableResourcesOk()
        {
            BusyMouseCursor.Show();


            // Both limits come from app settings in megabytes. A missing key reads as null, which
            // Convert.ToInt64 turns into 0.
            ulong requiredMemory = (ulong)Convert.ToInt64(ConfigurationManager.AppSettings["RequiredRamMB"], CultureInfo.InvariantCulture);
            ulong requiredFreeSpace = (ulong)Convert.ToInt64(ConfigurationManager.AppSettings["RequiredDiskMB"], CultureInfo.InvariantCulture);

            // Example: RequiredRamMB = 2048 gives 2048 × 1024 × 1024 = 2147483648 bytes, which
            // FormatBytes later shows as "2 GB".
            ulong requiredMemoryBytes = requiredMemory * 1024 * 1024;
            ulong requiredFreeSpaceBytes = requiredFreeSpace * 1024 * 1024;

            // Both limits zero means no check is configured, so the drive and memory probes are
            // skipped entirely.
            if (requiredMemory == 0 && requiredFreeSpace == 0)
            {
                return true;
            }

            string availableDiskErrorMsg = string.Empty;
            string availableMemoryErrorMsg = string.Empty;

            // Checks only the drive that holds the system folder, found by matching its root path
            // (for example "C:\") against the drive names.
            DriveInfo drive = DriveInfo.GetDrives().Where(d => d.Name == Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System))).SingleOrDefault();
            if (drive != null)
            {
                // An unready drive or a missing match leaves the disk message empty, so disk space
                // then never triggers the warning.
                if (drive.IsReady && (ulong)drive.TotalFreeSpace < requiredFreeSpaceBytes)
                {
                    availableDiskErrorMsg = "Available disk space: " + FormatBytes((ulong)drive.TotalFreeSpace);
                }
            }

            try
            {
                // The counter reports available memory in megabytes, so it is compared against
                // requiredMemory in megabytes, not against the byte value.
                PerformanceCounter ramCounter = new PerformanceCounter("Memory", "Available MBytes", true);
                if (ramCounter.NextValue() < requiredMemory)
                {
                    // A second reading is taken for the message and converted from megabytes to
                    // bytes so FormatBytes can scale it.
                    ulong percentPhysicalMemoryUsage = (ulong)(Convert.ToInt64(ramCounter.NextValue()) * 1024 * 1024);
                    availableMemoryErrorMsg = "Available memory: " + FormatBytes(percentPhysicalMemoryUsage);

                }
            }
            catch (InvalidOperationException e)
            {
	            // If the counter cannot be read, the error is logged and the memory check counts
	            // as passed; only the disk result can then cause the warning.
	            var logger = _logHandler?.GetLogger(GetType());
	            logger?.Error(e.Message);
            }

            if (string.IsNullOrEmpty(availableMemoryErrorMsg) && string.IsNullOrEmpty(availableDiskErrorMsg))
            {
                return true;
            }

            // The message lists both required amounts and then only the resources that fell short,
            // each on its own line.
            string errorMsg = @"System resources are low. You might want to free some resources before proceeding." + Environment.NewLine + Environment.NewLine;
            errorMsg += string.Format(CultureInfo.CurrentCulture, "Required {0} of memory and {1} of disk space.", FormatBytes(requiredMemoryBytes), FormatBytes(requiredFreeSpaceBytes));
            if (!string.IsNullOrEmpty(availableMemoryErrorMsg))
            {
                errorMsg += Environment.NewLine + availableMemoryErrorMsg;
            }
            if (!string.IsNullOrEmpty(availableDiskErrorMsg))
            {
                errorMsg += Environment.NewLine + availableDiskErrorMsg;
            }
            errorMsg += Environment.NewLine + Environment.NewLine + "Do you want to proceed or to cancel current operation?";

            // Proceed is the default button and maps to OK; Cancel is both the cancel button and
            // the false result.
            var returnDialog = DialogService.ShowMessageBox(errorMsg, new[] { new DialogCommandButtonViewModel("_Proceed", DialogResponse.OK, isCancelButton: false, isDefaultButton: true), new DialogCommandButtonViewModel("_Cancel", DialogResponse.Cancel, isCancelButton: true, isDefaultButton: false) }, DialogImage.Warning);
            return returnDialog == DialogResponse.OK;
        }

        public bool SaveRunDialog(Run run, IControlService controlService, bool isServiceMode)
        {
            if (run == null) throw new ArgumentNullException(nameof(run));
            if (controlService == null) throw new ArgumentNullException(nameof(controlService));

            // Preselects the run's current folder in the shared tree model before the dialog is
            // built. If the id is not found, the selection becomes null.
            if (run.Folder != null && run.Folder.FolderId != Guid.Empty)
            {
                FolderTreeModel.SelectedFolder = FolderTreeModel.GetFoldersInFlatList.FirstOrDefault(f => f.FolderId == run.Folder.FolderId);
            }

            using (var smvm = new SaveDialogViewModel(this
                , DialogService
                , ProgressService
                , SecurityHandler
                , run.Name
                , run.Description
                , SaveDialogType.Run
                , isServiceMode
                , true))
            {
                if (DialogService.ShowModalDialog(smvm) == true)
                {
                    // A name already used in the chosen folder throws instead of returning false,
                    // and the run is left unchanged.
                    if (!controlService.IsRunNameUnique(smvm.ItemName, smvm.FolderTreeViewModel.SelectedFolder.Id))
                    {
                        // The exception wraps an empty inner exception; callers get the details
                        // from MessageFailed and ItemFailed.
                        throw new DatabaseUpdateFailedNotUniqueNameException(new Exception())
                        { MessageFailed = "Name not unique:" + smvm.ItemName, ItemFailed = "Run" };
                    }

                    run.Folder = controlService.GetFolder(smvm.FolderTreeViewModel.SelectedFolder.Id);
                    run.Name = smvm.ItemName;
                    run.Description = smvm.ItemDescription;
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Makes no changes itself: on confirm it returns the chosen name, folder id and
        /// description as an EvaluationLocation, and on cancel it returns a false result with a
        /// null location.
        /// </summary>
        public SaveEvaluationDialogResult SaveEvaluationDialog(string evaluationName, string evaluationDescription)
        {
            using (var smvm = new SaveDialogViewModel(this
                , DialogService
                , ProgressService
                , SecurityHandler
                , evaluationName
                , evaluationDescription
                , SaveDialogType.Evaluation))
            {
                if (DialogService.ShowModalDialog(smvm) != true)
                {
                    return new SaveEvaluationDialogResult(false, null);
                }

                var el = new EvaluationLocation
                {
                    Name = smvm.ItemName
                    ,FolderId = smvm.FolderTreeViewModel.SelectedFolder.Id
                    ,Description = smvm.ItemDescription
                };
                return new SaveEvaluationDialogResult(true, el);
            }
        }

        /// <summary>
        /// Same as SaveEvaluationDialog but for evaluation methods, starting the dialog with an
        /// empty description.
        /// </summary>
        public SaveEvaluationDialogResult SaveEvaluationMethodDialog(string evaluationMethodName)
        {
            using (var smvm = new SaveDialogViewModel(this
                , DialogService
                , ProgressService
                , SecurityHandler
                , evaluationMethodName
                , ""
                , SaveDialogType.EvaluationMethod))
            {
                if (DialogService.ShowModalDialog(smvm) != true)
                {
                    return new SaveEvaluationDialogResult(false, null);
                }

                var el = new EvaluationLocation
                {
                    Name = smvm.ItemName
                    ,FolderId = smvm.FolderTreeViewModel.SelectedFolder.Id
                    ,Description = smvm.ItemDescription
                };
                return new SaveEvaluationDialogResult(true, el);
            }
        }

        private void RaiseOpenFolderItemRequested(OpenAndCloseFolderItemEventArgs e)
        {
            OpenFolderItemRequested?.Invoke(this, e);
        }

        private void RaiseCloseIFolderItemRequested(OpenAndCloseFolderItemEventArgs e)
        {
            CloseFolderItemRequested?.Invoke(this, e);
        }

        /// <summary>
        /// Divides by 1024 while the value is at least 1024 and steps through the unit names.
        /// Example: 1536 gives result 1.5 after one step, printed as "1.5 KB"; 500 stays "500 B".
        /// The bytes variable is integer-divided, but result keeps the fraction from the last step.
        /// </summary>
        private static string FormatBytes(ulong bytes)
        {
            string[] magnitude = { "B", "KB", "MB", "GB", "TB" };
            double result = bytes;

            int count = 0;
            for (; count < magnitude.Length && bytes >= 1024; count++, bytes /= 1024)
            {
                // Computed from the value before this step's integer division, so the fraction is
                // not lost.
                result = bytes / 1024.0;
            }

            return string.Format(CultureInfo.CurrentCulture, "{0:0.##} {1}", result, magnitude[count]);
        }

        #region IDisposable
        /// <summary>
        /// Guards against a second dispose pass; once set, further Dispose calls do nothing.
        /// </summary>
        private bool _disposed;

        ~AssayManager()
        {
            // The idea here is that Dispose(Boolean) knows whether it is
            // being called to do explicit cleanup (the Boolean is true) 
            // versus being called due to a garbage collection (the Boolean 
            // is false). This distinction is useful because, when being 
            // disposed explicitly, the Dispose(Boolean) method can safely 
            // execute code using reference type fields that refer to other 
            // objects knowing for sure that these other objects have not been 
            // finalized or disposed of yet. When the Boolean is false, 
            // the Dispose(Boolean) method should not execute code that 
            // refer to reference type fields because those objects may 
            // have already been finalized.

            Dispose(false);
        }

        public void Dispose()
        {
            // Do not change this code. Put clean-up code in Dispose(Boolean) method
            Dispose(true);
            // After an explicit Dispose the finalizer no longer needs to run.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (_disposed) return;

            // The idea is that using this pattern, an explicit or deterministic 
            // call to Dispose frees both unmanaged and managed resources.
            if (disposing)
            {
                // Releases the shared service and nulls it, so later calls through
                // _assayManagerService fail until ResetAssayManagerService creates a new one.
                if (_assayManagerService != null)
                {
                    _assayManagerService.Dispose();
                    _assayManagerService = null;
                }
            }
            // When the Boolean is false the method is called by the garbage
            // collector and only unmanaged resources should be freed.

            // The call is from the Garbage collector so the method only has
            // access to unmanaged resources since the GC does not guarantee
            // the order of Finalization.

            // Note that this is not derived from a base class that also 
            // implements the Dispose pattern.

            _disposed = true;
        }
        #endregion IDisposable
    }
}
