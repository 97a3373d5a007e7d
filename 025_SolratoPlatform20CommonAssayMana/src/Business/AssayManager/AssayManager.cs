/*
 * Acts as the exported entry point that the assay-management UI uses to browse, open, rename,
 * move, describe and delete stored methods, runs, evaluations and folders. All database work goes
 * through the shared ServiceInstanceHandler: the readers created in the constructor and the
 * Service property both read its current AssayManagerService, so a reset takes effect for all of
 * them at once. Two folder trees, one for regular and one for published folders, are loaded lazily
 * and can be reloaded with the selection and expanded state kept. Opening an item first runs a RAM
 * and disk check that may ask the user to confirm, then raises OpenFolderItemRequested. Deleting
 * raises CloseFolderItemRequested so open views can close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager.Readers;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager.Writers;
using Solrato.Platform20.Common.AssayManagement.Events;
using Solrato.Platform20.Common.AssayManagement.Interfaces;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Resources.Exceptions;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
using Solrato.Platform20.DAL.Entity.Interfaces;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager
{
    [Export]
    public class AssayManager : IDisposable, IServiceInstanceHandlerCallback
    {
        #region Fields

        /// <summary>
        /// Shared by every reader and writer built in the constructor; cleared to null by Dispose,
        /// after which Service can no longer be read.
        /// </summary>
        private ServiceInstanceHandler _serviceInstanceHandler;
        /// <summary>
        /// Created and filled from the database on first read of FolderTreeModel; later reloads
        /// refill this same instance instead of replacing it.
        /// </summary>
        private FolderTreeModel _folderTreeModel;
        /// <summary>
        /// Lazily created counterpart of _folderTreeModel holding published folders only, filled by
        /// ReadPublishedFoldersFromDatabase.
        /// </summary>
        private FolderTreeModel _publishedFolderTreeModel;
        private readonly ILogHandler _logHandler;

        /// <summary>
        /// Set only by Dispose(true), so a second Dispose call does nothing.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Raised by OpenFolderItem and OpenFolderItemVersion only after CheckAvailableResourcesOk
        /// returns true.
        /// </summary>
        public event EventHandler<OpenAndCloseFolderItemEventArgs> OpenFolderItemRequested;

        /// <summary>
        /// Raised by DeleteFolderItem and DeleteEvaluationDraftVersion after the delete call,
        /// whatever the delete returned.
        /// </summary>
        public event EventHandler<OpenAndCloseFolderItemEventArgs> CloseFolderItemRequested;

        /// <summary>
        /// Event raised when the service context is renewed.
        /// </summary>
        public event Action OnContextRenew;
        #endregion

        #region Properties

        /// <summary>
        /// Read through the handler on every access rather than cached, so after
        /// ResetAssayManagerService each caller gets the handler's current service instance.
        /// </summary>
        private AssayManagerService Service
        {
            get { return _serviceInstanceHandler.AssayManagerService; }
        }

        #endregion

        /// <summary>
        /// Serializes GetMessageRam, so the background warm-up and a foreground resource check
        /// never read the performance counter at the same time.
        /// </summary>
        private readonly object _performanceCounterLock = new object();
        /// <summary>
        /// MEF builds this instance; the handler receives this object as its
        /// IServiceInstanceHandlerCallback, which is how context renewals reach OnContextRenew.
        /// </summary>
        [ImportingConstructor]
        public AssayManager(AssayManagerService assayManagerService,
                            IArtifactSignatureDataProvider artifactSignatureDataProvider,
                            IDialogService dialogService,
                            IProgressService progressService,
                            SolratoSessionInfo session,
                            ILogHandler logHandler)
        {
            // Checked first because the next line logs through it; the other arguments are not
            // null-checked, and session must be non-null because session.Database is read below.
            _logHandler = logHandler ?? throw new ArgumentNullException(nameof(logHandler));
            _logHandler.GetLogger(GetType()).Debug("Creating AssayManager");

            _serviceInstanceHandler = new ServiceInstanceHandler(assayManagerService, session.Database, this);

            ArtifactSignatureDataProvider = artifactSignatureDataProvider;
            DialogService = dialogService;
            ProgressService = progressService;
            Session = session;

            // One status reader instance is shared by EvaluationReader and SearchReader.
            var evaluationArtifactStatusReader = new EvaluationArtifactStatusReader(artifactSignatureDataProvider);
            EvaluationReader = new EvaluationReader(_serviceInstanceHandler, evaluationArtifactStatusReader);
            EvaluationMethodReader = new EvaluationMethodReader(_serviceInstanceHandler);
            ProcedureReader = new ProcedureReader(_serviceInstanceHandler, session);
            RunMethodReader = new RunMethodReader(_serviceInstanceHandler);
            RunReader = new RunReader(_serviceInstanceHandler);
            SearchReader = new SearchReader(_serviceInstanceHandler, evaluationArtifactStatusReader);
            UsageReader = new UsageReader(_serviceInstanceHandler);

            AddArtifactWriter = new AddArtifactWriter(_serviceInstanceHandler);
        }

        /// <summary>
        /// Leaves every reader, service and provider null, so any member that reaches Service or a
        /// reader fails on an instance built this way.
        /// </summary>
        public AssayManager()
        {
            //This parameterless constructor is used for attaching the mock constructor
            //when generating UI models
        }

        #region Assay manage service functionality

        #region Properties

        public virtual IEvaluationReader EvaluationReader { get; }

        public virtual IEvaluationMethodReader EvaluationMethodReader { get; }

        public virtual IProcedureReader ProcedureReader { get; }

        public virtual IRunMethodReader RunMethodReader { get; }

        public virtual IRunReader RunReader { get; }

        public virtual ISearchReader SearchReader { get; }

        public IUsageReader UsageReader { get; }

        public AddArtifactWriter AddArtifactWriter { get; }

        public List<Instrument> InstrumentList
        {
            get
            {
                return Service.InstrumentList();
            }
        }

        public List<SolratoUser> UserList
        {
            get
            {
                return Service.UserList();
            }
        }

        /// <summary>
        /// Lazy: the first read builds the tree with one database query, and later reads return the
        /// cached tree until RefreshFolderTreeModelFromDatabase reloads it.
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
        /// Same lazy pattern as FolderTreeModel, but reads AllPublishedFolders, so the two trees
        /// are independent and each is refreshed separately.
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

        public IArtifactSignatureDataProvider ArtifactSignatureDataProvider { get; private set; }
        internal IDialogService DialogService { get; }
        internal IProgressService ProgressService { get; }

        internal SolratoSessionInfo Session { get; }

        public IMethodsSupportedInstrumentTypeCheckCallBack MethodsSupportedInstrumentTypeCheckCallBack { get; set; }

        public virtual IInstrumentTypeFilterSettings InstrumentTypeFilterSettings { get; set; }


        #endregion

        /// <summary>
        /// Returns the session database's connection string, the same string ChangeRunToFailedState
        /// uses to open its own service.
        /// </summary>
        public string GetSecurityHandlerConnectionString()
        {
            return Session.Database.ConnectionString;
        }

        /// <summary>
        /// InstrumentTypeFilterSettings has no value after construction, so it must be assigned
        /// before this is called; the built predicates replace any earlier ones on SearchReader.
        /// </summary>
        public void PerformSearch(SearchParameters searchParameters)
        {
            SearchReader.SearchPredicates = PredicateBuilder.MakePredicates(searchParameters, InstrumentTypeFilterSettings.SupportedInstrumentTypes);
        }

        /// <summary>
        /// First throws InvalidOperationException when folderId is not in the regular tree; the
        /// path is built by walking parent links in the flat list.
        /// </summary>
        public string GetFolderPath(Guid folderId)
        {
            var listOfFolders = FolderTreeModel.GetFoldersInFlatList;
            var folder = listOfFolders.First(x => x.FolderId == folderId);
            return GetFolderPath(listOfFolders, folder, string.Empty);
        }

        /// <summary>
        /// Same as GetFolderPath but looks the folder up in the published tree, so ids from the
        /// regular tree are not found here.
        /// </summary>
        public string GetPublishedProcedureFolderPath(Guid folderId)
        {
            var listOfFolders = PublishedFolderTreeModel.GetFoldersInFlatList;
            var folder = listOfFolders.First(x => x.FolderId == folderId);
            return GetFolderPath(listOfFolders, folder, string.Empty);
        }

        /// <summary>
        /// Recurses upward, putting each folder's name in front of the path built so far, and stops
        /// at a folder with no parent. Example: C inside B inside root A gives (C, "") then (B,
        /// "C\\") then (A, "B\\C\\"), returning "A\\B\\C\\" with a trailing backslash.
        /// </summary>
        private string GetFolderPath(List<IFolder> listOfFolders, IFolder folder, string path)
        {
            if (folder.ParentFolder == null)
            {
                return folder.Name + "\\" + path;
            }

            return GetFolderPath(listOfFolders,
                                 listOfFolders.FirstOrDefault(x => x.FolderId == folder.ParentFolder.FolderId),
                                 folder.Name + "\\" + path);
        }

        /// <summary>
        /// Reloads the regular tree and then restores the selected folder and expanded folders by
        /// FolderId, so the restore does not depend on the reload reusing the same folder objects.
        /// </summary>
        public virtual void RefreshFolderTreeModelFromDatabase()
        {
            // Captured before the reload, because the reload rebuilds the tree this selection
            // belongs to.
            var selectedFolderBeforeRefresh = FolderTreeModel.SelectedFolder;

            var idsForOpenedFolders = FolderTreeModel.GetFoldersInFlatList
                                                     .Where(f => f.IsExpanded)
                                                     .Select(f => f.FolderId)
                                                     .ToList();

            // Refills the existing model in place, so anyone holding FolderTreeModel sees the new
            // folders.
            ReadFoldersFromDatabase(FolderTreeModel);

            // If the previously selected folder no longer exists, FirstOrDefault sets the
            // selection to null.
            if (selectedFolderBeforeRefresh != null)
            {
                FolderTreeModel.SelectedFolder =
                    FolderTreeModel.GetFoldersInFlatList.FirstOrDefault(x => x.FolderId == selectedFolderBeforeRefresh.FolderId);
            }


            // Ids of folders that have been deleted are simply never matched; new folders keep the
            // expanded state the reload gave them.
            foreach (var folder in FolderTreeModel.GetFoldersInFlatList)
            {
                if (idsForOpenedFolders.Contains(folder.FolderId))
                {
                    folder.IsExpanded = true;
                }
            }
        }

        /// <summary>
        /// Published-tree version of RefreshFolderTreeModelFromDatabase with the same capture,
        /// reload and restore order.
        /// </summary>
        public virtual void RefreshPublishedFolderTreeModelFromDatabase()
        {

            var selectedFolderBeforeRefresh = PublishedFolderTreeModel.SelectedFolder;

            var idsForOpenedFolders = PublishedFolderTreeModel.GetFoldersInFlatList
                                                              .Where(f => f.IsExpanded)
                                                              .Select(f => f.FolderId)
                                                              .ToList();

            ReadPublishedFoldersFromDatabase(PublishedFolderTreeModel);

            if (selectedFolderBeforeRefresh != null)
            {
                PublishedFolderTreeModel.SelectedFolder =
                    PublishedFolderTreeModel.GetFoldersInFlatList.FirstOrDefault(x => x.FolderId == selectedFolderBeforeRefresh.FolderId);
            }


            foreach (var folder in PublishedFolderTreeModel.GetFoldersInFlatList)
            {
                if (idsForOpenedFolders.Contains(folder.FolderId))
                {
                    folder.IsExpanded = true;
                }
            }
        }

        /// <summary>
        /// GenerateRootFolder receives every folder the reader returns, and builds the tree into
        /// the given model.
        /// </summary>
        private void ReadFoldersFromDatabase(FolderTreeModel folderTreeModel)
        {
            folderTreeModel.GenerateRootFolder(Service.FolderReader.AllFolders());
        }

        private void ReadPublishedFoldersFromDatabase(FolderTreeModel folderTreeModel)
        {
            folderTreeModel.GenerateRootFolder(Service.FolderReader.AllPublishedFolders());
        }

        /// <summary>
        /// Saves the pending changes of the current shared service instance; the rename, move and
        /// delete writers all work on that instance.
        /// </summary>
        public void SaveDataService()
        {
            Service.Save();
        }

        public bool IsInAddedStateService(object poco)
        {
            return Service.IsInAddedState(poco);
        }

        public void UndoChangesService()
        {
            Service.UndoChanges();
        }

        /// <summary>
        /// Refuses to delete a folder that the usage reader reports as used, and tells the user why
        /// it may look empty; otherwise hands the folder to the delete writer and returns true.
        /// </summary>
        public bool DeleteFolder(IFolder folderToDelete)
        {
            // Any IFolder that is not a Folder, and a null argument, both end in
            // ArgumentNullException.
            var folder = folderToDelete as Folder;

            if (folder == null)
            {
                throw new ArgumentNullException(nameof(folderToDelete));
            }

            // Checked before removing, so a used folder is never passed to the delete writer; the
            // method then returns false without deleting.
            if (Service.UsageReader.CheckIfFolderUsed(folder))
            {
                var message = "Folder holds data, not possible to delete." + Environment.NewLine + Environment.NewLine +
                              "Sometimes, all data is not visible and the folder looks empty although it is not. Example:" + Environment.NewLine +
                              "1. Some workspaces show only specific data types (methods, runs, run methods, etc.)" + Environment.NewLine +
                              "2. Data from instrument types that are not currently selected in Preferences is hidden" + Environment.NewLine +
                              "3. Service runs are only visible in service mode";

                DialogService.ShowMessageBoxInfo(message);
                return false;
            }

            // No Save is called here; the removal stays with the shared service until it is saved.
            Service.DeleteArtifactWriter.Remove(folder);
            return true;
        }

        /// <summary>
        /// Published-folder version of DeleteFolder: only a PublishedFolder is accepted, and a used
        /// folder gets a shorter message.
        /// </summary>
        public bool DeletePublishedFolder(IFolder folderToDelete)
        {
            var publishedFolder = folderToDelete as PublishedFolder;

            if (publishedFolder == null)
            {
                throw new ArgumentNullException(nameof(folderToDelete));
            }

            if (Service.UsageReader.CheckIfPublishedFolderUsed(publishedFolder))
            {
                DialogService.ShowMessageBoxInfo("Folder holds data, not possible to delete.");
                return false;
            }

            Service.DeleteArtifactWriter.Remove(publishedFolder);
            return true;
        }

        /// <summary>
        /// Passes the flag on to the handler; when the handler renews the context it calls back
        /// OnContextRenewed on this instance.
        /// </summary>
        public virtual void ResetAssayManagerService(bool triggerContextRenewed)
        {
            _serviceInstanceHandler.ResetAssayManagerService(triggerContextRenewed);
        }

        /// <summary>
        /// Explicit callback implementation that forwards to the protected method, so subclasses
        /// can reach it without going through the interface.
        /// </summary>
        void IServiceInstanceHandlerCallback.OnContextRenewed(AssayManagerService service)
        {
            OnContextRenewed(service);
        }

        /// <summary>
        /// Raises OnContextRenew without arguments; the renewed service is not handed on to
        /// subscribers.
        /// </summary>
        protected void OnContextRenewed(AssayManagerService service)
        {
            OnContextRenew?.Invoke();
        }

        /// <summary>
        /// Null is rejected; the copy is made by MethodTemplateFactory.Clone.
        /// </summary>
        public virtual MethodTemplate CopyMethod(MethodTemplate source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            return MethodTemplateFactory.Clone(source);
        }

        /// <summary>
        /// Shows the save dialog for a method and, only when the user confirms, writes the chosen
        /// folder, name and description back onto method and returns true; cancelling returns false
        /// and leaves method unchanged.
        /// </summary>
        public bool SaveMethodDialog(MethodTemplate method, IControlService controlService, bool isServiceMode)
        {
            if (controlService == null)
            {
                throw new ArgumentNullException(nameof(controlService));
            }

            if (method == null)
            {
                throw new ArgumentNullException(nameof(method));
            }

            using (var dialog = new SaveDialogViewModel(this, DialogService, ProgressService, Session, method.Name, method.Description, SaveDialogType.Method, isServiceMode, true))
            {
                // ShowModalDialog is compared with true, so both false and null count as cancel.
                if (DialogService.ShowModalDialog(dialog) == true)
                {
                    // The dialog yields only a folder id; controlService turns it into the folder
                    // object assigned to the method.
                    method.Folder = controlService.GetFolder(dialog.FolderTreeViewModel.SelectedFolder.Id);
                    method.Name = dialog.ItemName;
                    method.Description = dialog.ItemDescription;

                    return true;
                }
            }

            return false;

        }

        /// <summary>
        /// Shows a busy cursor first; the item is opened only when the resource check passes or the
        /// user chooses to proceed.
        /// </summary>
        public void OpenFolderItem(IBrowseDataItem item)
        {
            BusyMouseCursor.Show();
            if (CheckAvailableResourcesOk())
                RaiseOpenFolderItemRequested(new OpenAndCloseFolderItemEventArgs(item));
        }

        /// <summary>
        /// Same as OpenFolderItem but carries a version number in the event args;
        /// CheckAvailableResourcesOk shows the busy cursor itself.
        /// </summary>
        public void OpenFolderItemVersion(IBrowseDataItem item, int versionNumber)
        {
            if (CheckAvailableResourcesOk())
                RaiseOpenFolderItemRequested(new OpenAndCloseFolderItemEventArgs(item, versionNumber));
        }

        /// <summary>
        /// Uses a separate service opened on the session's connection string and saved and disposed
        /// here, so only this state change is saved and the shared service's pending changes are
        /// left out.
        /// </summary>
        public void ChangeRunToFailedState(Guid runId)
        {
            using (var service = new AssayManagerService(Session.Database.ConnectionString))
            {
                service.RunStateWriter.ChangeRunToFailedState(runId);
                service.Save();
            }
        }

        /// <summary>
        /// Asks for confirmation, deletes the item through the writer method that matches its
        /// browse-data type, raises CloseFolderItemRequested and shows any error the writer
        /// reports. Returns false for null or empty-id items and when the user cancels.
        /// </summary>
        public bool DeleteFolderItem(IBrowseDataItem item)
        {
            if (item == null || item.Id == Guid.Empty)
            {
                return false;
            }

            var doIt = string.Format(CultureInfo.CurrentCulture, "Are you sure you want to remove the {0}{1}'{2}'?{3}It will be removed permanently and not possible to recover.",
                                     item.TypeDisplayString.ToLower(CultureInfo.CurrentCulture), Environment.NewLine, item.Name, Environment.NewLine);

            // Cancel is the default and cancel button, so only an explicit Remove click continues.
            if (this.DialogService.ShowMessageBox(doIt, new[] { new DialogCommandButtonViewModel("_Remove", DialogResponse.Yes),
                                                  new DialogCommandButtonViewModel("_Cancel", DialogResponse.Cancel, isCancel: true, isDefault: true) },
                                                  DialogImage.Question) != DialogResponse.Yes)
            {
                return false;
            }

            // Show a busy mouse cursor as the removal of an item can take some time, 
            // especially if there are many instances of this item as for instance an
            // evaluation template.
            BusyMouseCursor.Show();


            // Stays false when the item is none of the four handled types.
            bool result = false;

            if (item is RunMethodBrowseData)
            {
                // doIt is cleared and then passed by ref, so after the call it holds only a
                // message that the writer put there, not the confirmation text.
                doIt = string.Empty;
                result = Service.DeleteArtifactWriter.DeleteMethodTemplate(item.Id, ref doIt);
            }
            else if (item is RunBrowseData)
            {
                doIt = string.Empty;
                result = Service.DeleteArtifactWriter.DeleteRun(item.Id, ref doIt);
            }
            else if (item is EvaluationBrowseData)
            {
                doIt = string.Empty;
                result = Service.DeleteArtifactWriter.DeleteEvaluation(item.Id, ref doIt);
            }
            else if (item is EvaluationMethodBrowseData)
            {
                doIt = string.Empty;
                result = Service.DeleteArtifactWriter.DeleteEvaluationTemplate(item.Id, ref doIt);
            }

            // Raised after the delete whatever result is, so any view showing the item is asked to
            // close.
            RaiseCloseIFolderItemRequested(new OpenAndCloseFolderItemEventArgs(item));

            // A non-empty doIt at this point is treated as an error text and shown.
            if (!string.IsNullOrEmpty(doIt))
            {
                DialogService.ShowMessageBoxError(doIt);
            }

            return result;
        }

        /// <summary>
        /// Deletes only the draft of the evaluation, found by EvaluationId, and then asks open
        /// views of it to close.
        /// </summary>
        public bool DeleteEvaluationDraftVersion(EvaluationBrowseData evaluationBrowseData)
        {
            BusyMouseCursor.Show();

            var result = Service.DeleteArtifactWriter.DeleteEvaluationDraft(evaluationBrowseData.EvaluationId);
            RaiseCloseIFolderItemRequested(new OpenAndCloseFolderItemEventArgs(evaluationBrowseData));
            return result;
        }

        /// <summary>
        /// Renames through the writer method that matches the browse-data type and then saves. Null
        /// items are ignored; an unmatched type still reaches Save with no rename queued.
        /// </summary>
        public void RenameSelectedItem(IBrowseDataItem item, string newName)
        {
            if (item == null)
            {
                return;
            }

            // Read once into a local so that the rename and the Save below run on the same service
            // instance, even if the handler switches services in between.
            var service = Service;

            if (item is RunMethodBrowseData)
            {
                service.RenameArtifactWriter.RenameMethodTemplate(item.Id, newName);
            }
            else if (item is RunBrowseData)
            {
                service.RenameArtifactWriter.RenameRun(item.Id, newName);
            }
            else if (item is EvaluationBrowseData)
            {
                service.RenameArtifactWriter.RenameEvaluation(item.Id, newName);
            }
            else if (item is EvaluationMethodBrowseData)
            {
                service.RenameArtifactWriter.RenameEvaluationTemplate(item.Id, newName);
            }

            service.Save();
        }

        /// <summary>
        /// Returns false only when a run is still running; null items and unmatched types return
        /// true without a change. Unlike RenameSelectedItem, no Save call is made here.
        /// </summary>
        public bool UpdateItemDescription(IBrowseDataItem item, string newDescription)
        {
            if (item == null)
            {
                return true;
            }

            if (item is RunMethodBrowseData)
            {
                Service.UpdateArtifactDescriptionWriter.UpdateMethodTemplateDescription(item.Id, newDescription);
            }
            else if (item is RunBrowseData)
            {
                // Checked before the update so that a running run's description is never changed;
                // the user is told to wait instead.
                var isRunRunning = Service.RunReader.IsRunInRunningState(item.Id);

                //can not allow to edit description while run is still executing
                if (isRunRunning)
                {
                    DialogService.ShowMessageBoxInfo("The selected run is still running. \n Please wait for the run to finish before updating the description.");
                    return false;
                }

                Service.UpdateArtifactDescriptionWriter.UpdateRunDescription(item.Id, newDescription);
            }
            else if (item is EvaluationBrowseData)
            {
                Service.UpdateArtifactDescriptionWriter.UpdateEvaluationDescription(item.Id, newDescription);
            }
            else if (item is EvaluationMethodBrowseData)
            {
                Service.UpdateArtifactDescriptionWriter.UpdateEvaluationTemplateDescription(item.Id, newDescription);
            }

            return true;
        }

        /// <summary>
        /// Moves an item to the folder toFolderId through the writer method for its type; published
        /// procedures are handled here too. Null items and unmatched types do nothing, and no Save
        /// is made.
        /// </summary>
        public void MoveFolderItemToFolder(IBrowseDataItem dataToMove, Guid toFolderId)
        {
            if (dataToMove == null)
            {
                return;
            }

            if (dataToMove is RunMethodBrowseData)
            {
                Service.MoveArtifactWriter.MoveMethodTemplateToFolder(dataToMove.Id, toFolderId);
            }
            else if (dataToMove is RunBrowseData)
            {
                Service.MoveArtifactWriter.MoveRunToFolder(dataToMove.Id, toFolderId);
            }
            else if (dataToMove is EvaluationBrowseData)
            {
                Service.MoveArtifactWriter.MoveEvaluationToFolder(dataToMove.Id, toFolderId);
            }
            else if (dataToMove is EvaluationMethodBrowseData)
            {
                Service.MoveArtifactWriter.MoveEvaluationTemplateToFolder(dataToMove.Id, toFolderId);
            }
            else if (dataToMove is PublishedProcedureBrowseData)
            {
                Service.MoveArtifactWriter.MovePublishedProcedureToFolder(dataToMove.Id, toFolderId);
            }
        }

        /// <summary>
        /// Overload for folders: an empty id on either side returns without calling the writer.
        /// </summary>
        public void MoveFolderItemToFolder(Guid folderToMoveId, Guid toFolderId)
        {
            //item can handle problem with the wrong or missing id
            if (folderToMoveId == Guid.Empty || toFolderId == Guid.Empty)
            {
                return;
            }

            Service.MoveArtifactWriter.MoveFolderToFolder(folderToMoveId, toFolderId);
        }

        /// <summary>
        /// Published-folder version of the folder move, with the same empty-id early return.
        /// </summary>
        public void MovePublishedFolderItemToPublishedFolder(Guid folderToMoveId, Guid toFolderId)
        {
            //item can handle problem with the wrong or missing id
            if (folderToMoveId == Guid.Empty || toFolderId == Guid.Empty)
            {
                return;
            }

            Service.MoveArtifactWriter.MovePublishedFolderToPublishedFolder(folderToMoveId, toFolderId);

        }

        /// <summary>
        /// Reads RAM and disk thresholds in MB from the RequiredRamMB and RequiredDiskMB app
        /// settings and returns true when both are met; otherwise the user chooses between Proceed,
        /// which returns true, and Cancel, which returns false.
        /// </summary>
        public bool CheckAvailableResourcesOk()
        {
            // Show a busy mouse cursor as it can take some time before the performance counter has values 
            // the first time it is used! For some customers fex it takes over 15 sec before value is returned!
            BusyMouseCursor.Show();

            // A missing setting comes back as null and Convert.ToInt64 turns null into 0; the
            // value is then cast to ulong.
            var requiredRamInMb = (ulong)Convert.ToInt64(System.Configuration.ConfigurationManager.AppSettings["RequiredRamMB"],
                                                         CultureInfo.InvariantCulture);
            var requiredDiskInMb = (ulong)Convert.ToInt64(System.Configuration.ConfigurationManager.AppSettings["RequiredDiskMB"],
                                                          CultureInfo.InvariantCulture);

            // Converted to bytes for the disk comparison and the message. Example: RequiredRamMB
            // 2048 gives 2048 * 1024 * 1024 = 2147483648 bytes, shown as "2 GB".
            var requiredRam = requiredRamInMb * 1024 * 1024;
            var requiredDisk = requiredDiskInMb * 1024 * 1024;

            // Both thresholds at 0, missing settings included, turns the check off entirely.
            if (requiredRamInMb == 0 && requiredDiskInMb == 0)
            {
                return true;  // No check is to be performed 
            }

            // Check for enough disk space.
            var messageDisk = string.Empty;

            // Picks the drive whose root matches the root of the Windows system folder, for
            // example "C:\"; when it is not found or not ready the disk check is skipped.
            var windowsDrive = DriveInfo.GetDrives().SingleOrDefault(d => d.Name == Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)));
            // Compares free bytes with the threshold in bytes; only a shortfall sets messageDisk.
            if ((windowsDrive != null) && windowsDrive.IsReady && (ulong)windowsDrive.TotalFreeSpace < requiredDisk)
            {
                messageDisk = "Available disk space: " + FormatBytes((ulong)windowsDrive.TotalFreeSpace);
            }

            // Check for enough RAM
            var messageRam = GetMessageRam(requiredRamInMb);

            // Both messages empty means no shortfall, so no dialog is shown.
            if (string.IsNullOrEmpty(messageRam) && string.IsNullOrEmpty(messageDisk))
            {
                return true; // All is ok
            }

            // Show a dialog
            var message = "System resources are low. You might want to free some resources before proceeding." +
                          Environment.NewLine + Environment.NewLine +
                          string.Format(CultureInfo.CurrentCulture, "Required {0} of memory and {1} of disk space.", FormatBytes(requiredRam), FormatBytes(requiredDisk));

            if (!string.IsNullOrEmpty(messageRam))
            {
                message += Environment.NewLine + messageRam;
            }

            if (!string.IsNullOrEmpty(messageDisk))
            {
                message += Environment.NewLine + messageDisk;
            }

            message += Environment.NewLine + Environment.NewLine + "Do you want to proceed or to cancel current operation?";

            // Proceed maps to Ok and Cancel to None; closing through cancel also yields None and
            // so returns false.
            var result = DialogService.ShowMessageBox(message, new[] {
                        new DialogCommandButtonViewModel("_Proceed", DialogResponse.Ok, isDefault: true), // Proceed
                        new DialogCommandButtonViewModel("_Cancel", DialogResponse.None, isCancel: true) },
                        DialogImage.Warning);

            return result == DialogResponse.Ok;
        }

        /// <summary>
        /// Runs GetMessageRam on a thread-pool thread and discards its text, so the counter's first
        /// read happens off the calling thread; a later check waits on _performanceCounterLock if
        /// the warm-up is still running.
        /// </summary>
        public void InitializePerformanceCounterSinceFirstCallIsSlow()
        {
            Task.Run(() => GetMessageRam(ulong.MaxValue));
        }

        /// <summary>
        /// Returns a text with the available memory when the Memory / Available MBytes counter is
        /// below requiredRamInMb, otherwise an empty string. InvalidOperationException is logged
        /// and treated as enough memory; other exceptions propagate.
        /// </summary>
        private string GetMessageRam(ulong requiredRamInMb)
        {
            // This performance counter has shown to be unstable
            // when used for the first time. To secure against such a problems in the future it is wrapped
            // into its own try catch block. The result is altered to be 'OK' if an error occurs 
            lock (_performanceCounterLock)
            {
                try
                {
                    var perfCounter = new PerformanceCounter("Memory", "Available MBytes", readOnly: true);

                    // The counter is in MB, matching requiredRamInMb.
                    if (perfCounter.NextValue() < requiredRamInMb)
                    {
                        // A second NextValue is read for the message; Convert.ToInt64 rounds the
                        // float, and * 1024 * 1024 turns MB into bytes for FormatBytes.
                        var availableMemoryInBytes = (ulong)(Convert.ToInt64(perfCounter.NextValue()) * 1024 * 1024);
                        return "Available memory: " + FormatBytes(availableMemoryInBytes);
                    }
                }
                catch (InvalidOperationException operationException)
                {
                    _logHandler?.GetLogger(GetType())?.Error(operationException.Message);
                }

                return String.Empty;
            }
        }

        /// <summary>
        /// Like SaveMethodDialog, but first preselects the run's current folder in FolderTreeModel,
        /// and on confirm checks that the name is unique in the chosen folder before changing the
        /// run.
        /// </summary>
        public bool SaveRunDialog(Run run, IControlService controlService, bool isServiceMode)
        {
            if (run == null)
            {
                throw new ArgumentNullException(nameof(run));
            }

            if (controlService == null)
            {
                throw new ArgumentNullException(nameof(controlService));
            }

            // Skipped for runs with no folder or an empty folder id; an id not in the tree sets
            // the selection to null.
            if (run.Folder != null && run.Folder.FolderId != Guid.Empty)
            {
                FolderTreeModel.SelectedFolder = FolderTreeModel.GetFoldersInFlatList.FirstOrDefault(f => f.FolderId == run.Folder.FolderId);
            }

            // The dialog is given this manager, and is built after the selection above is set.
            using (var dialog = new SaveDialogViewModel(this, DialogService, ProgressService, Session, run.Name, run.Description, SaveDialogType.Run, isServiceMode, true))
            {
                if (DialogService.ShowModalDialog(dialog) == true)
                {
                    // A duplicate name throws before any run property is assigned, so the run
                    // keeps its old folder, name and description.
                    if (!controlService.IsRunNameUnique(dialog.ItemName, dialog.FolderTreeViewModel.SelectedFolder.Id))
                    {
                        var fault = new DatabaseUpdateFailedNotUniqueNameException(new Exception())
                        {
                            MessageFailed = "Name not unique:" + dialog.ItemName,
                            ItemFailed = "Run"
                        };
                        throw fault;
                    }
                    run.Folder = controlService.GetFolder(dialog.FolderTreeViewModel.SelectedFolder.Id);
                    run.Name = dialog.ItemName;
                    run.Description = dialog.ItemDescription;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns success with a location holding the chosen name, folder id and description, or
        /// (false, null) when the dialog is not confirmed; nothing is written to the database here.
        /// </summary>
        public SaveEvaluationDialogResult SaveEvaluationDialog(string evaluationName, string evaluationDescription)
        {
            using (var dialog = new SaveDialogViewModel(this, DialogService, ProgressService, Session, evaluationName, evaluationDescription, SaveDialogType.Evaluation))
            {
                if (DialogService.ShowModalDialog(dialog) != true)
                {
                    return new SaveEvaluationDialogResult(false, null);
                }

                var evaluationLocation = new EvaluationLocation()
                {
                    Name = dialog.ItemName,
                    FolderId = dialog.FolderTreeViewModel.SelectedFolder.Id,
                    Description = dialog.ItemDescription
                };

                return new SaveEvaluationDialogResult(true, evaluationLocation);
            }
        }

        /// <summary>
        /// Same pattern as SaveEvaluationDialog for an evaluation method, starting with an empty
        /// description.
        /// </summary>
        public SaveEvaluationDialogResult SaveEvaluationMethodDialog(string evaluationMethodName)
        {
            using (var dialog = new SaveDialogViewModel(this, DialogService, ProgressService, Session, evaluationMethodName, "", SaveDialogType.EvaluationMethod))
            {
                if (DialogService.ShowModalDialog(dialog) != true)
                {
                    return new SaveEvaluationDialogResult(false, null);
                }

                var evaluationLocation = new EvaluationLocation()
                {
                    Name = dialog.ItemName,
                    FolderId = dialog.FolderTreeViewModel.SelectedFolder.Id,
                    Description = dialog.ItemDescription
                };

                return new SaveEvaluationDialogResult(true, evaluationLocation);
            }
        }

        #endregion assay manager service

        /// <summary>
        /// Null-conditional invoke, so raising with no subscribers does nothing.
        /// </summary>
        private void RaiseOpenFolderItemRequested(OpenAndCloseFolderItemEventArgs e)
        {
            OpenFolderItemRequested?.Invoke(this, e);
        }

        private void RaiseCloseIFolderItemRequested(OpenAndCloseFolderItemEventArgs e)
        {
            CloseFolderItemRequested?.Invoke(this, e);
        }

        /// <summary>
        /// Divides by 1024 while the value is at least 1024, stepping up one unit each time, and
        /// prints up to two decimals. Example: 1536 gives one pass with result 1.5 and bytes 1, so
        /// "1.5 KB"; 500 skips the loop and gives "500 B".
        /// </summary>
        private static string FormatBytes(ulong bytes)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            double result = bytes;
            int index = 0;

            while (index < units.Length && bytes >= 1024)
            {
                // result keeps the fractional value of this step, while bytes is divided as an
                // integer and drives the loop condition.
                result = bytes / 1024.0;
                bytes /= 1024;
                index++;
            }

            return String.Format(CultureInfo.CurrentCulture, "{0:0.##} {1}", result, units[index]);
        }

        /// <summary>
        /// Calls Dispose(false), which releases nothing, since every release in Dispose(bool) is
        /// inside the disposing branch.
        /// </summary>
        ~AssayManager()
        {
            Dispose(false);
        }

        /// <summary>
        /// Dispose(true) releases the handler and the signature data provider, and the finalizer is
        /// then no longer needed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            // This object is managed! Thus remove it from the finalization queue 
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path releases anything and sets _disposed; each field is disposed and
        /// set to null, so a second call finds nothing left to dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {

            if (!_disposed)
            {
                if (disposing)
                {
                    if (_serviceInstanceHandler != null)
                    {
                        _serviceInstanceHandler.Dispose();
                        _serviceInstanceHandler = null;
                    }
                    if (ArtifactSignatureDataProvider != null)
                    {
                        ArtifactSignatureDataProvider.Dispose();
                        ArtifactSignatureDataProvider = null;
                    }

                    _disposed = true;
                }
            }
        }
    }
}
