/*
 * Manages published, regulated procedures. A folder tree picks a folder, which sets FolderPath and
 * SelectedFolderId. Reloading then fetches one page of that folder's procedures into
 * PublishedProcedures and keeps the previous selection where it can. Selecting a procedure fills
 * the details panel and the version history. AddCommand and EditPublishedProcedure open an
 * AddEditPublishedProcedureViewModel, and SaveAdd turns its contents into a new PublishedVersion,
 * either on a new procedure or appended to the selected one. Withdrawing appends a cancelled
 * version after a password dialog. The private AddEditMode tracks which of these states is active,
 * and FinalizeStuff returns it to None.
 */
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Enums;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.GxP.Models;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Resources.Components.Pagination;
using Solrato.Platform20.Common.Resources.Exceptions;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.GxP.ViewModels
{
    /// <summary>
    /// Implements the add and edit procedure interfaces itself, so it passes itself as "this" to
    /// each AddEditPublishedProcedureViewModel it creates.
    /// </summary>
    public class ManageProcedureViewModel : FolderItemsViewModelBase, IAddPublishedProcedureViewModel, IEditPublishedProcedureViewModel
    {
        public FolderTreeViewModel FolderTreeViewModel { get; }

        /// <summary>
        /// Chains to the full constructor with no help manager, so every help-context update in
        /// this class is skipped.
        /// </summary>
        public ManageProcedureViewModel(AssayManager assayManager, IDialogService dialogService, IProgressService progressService,
            SolratoSessionInfo securityHandler, bool controlSoftwareMode, IShowMethodCallback callback)
            : this(assayManager, dialogService, progressService, securityHandler, controlSoftwareMode, callback, null) { }

        /// <summary>
        /// Takes the assay manager, session and control-software flag from the model; help stays
        /// optional and may be null.
        /// </summary>
        public ManageProcedureViewModel(ManageProcedureModel model, IDialogService dialogService, IProgressService progressService,
            IShowMethodCallback methodOpener, IHelpManager help = null)
            : this(model.AssayManager, dialogService, progressService, model.Session, model.IsControlSoftwareMode, methodOpener, help) { }

        /// <summary>
        /// Read-only panels built once; their contents are cleared and refilled by the
        /// SelectedPublishedProcedure and SelectedProcedureVersionHistoryEntry setters.
        /// </summary>
        public ProcedureInfoPanelViewModel ProcedureInfo { get; } = new ProcedureInfoPanelViewModel("Procedure details");
        public ProcedureInfoPanelViewModel ProcedureVersionInfo { get; } = new ProcedureInfoPanelViewModel("Revision details");

        /// <summary>
        /// Main constructor; the other two constructors end here. It wires the folder tree, sets up
        /// the grid columns and paging, and finally selects the first root folder.
        /// </summary>
        public ManageProcedureViewModel(AssayManager assayManager, IDialogService dialogService, IProgressService progressService,
            SolratoSessionInfo securityHandler, bool controlSoftwareMode, IShowMethodCallback callback, IHelpManager help)
            : base(assayManager, dialogService, progressService, securityHandler, false, null)
        {
            // The tree reads published folders through the assay manager rather than the regular
            // assay folders.
            FolderTreeViewModel = new FolderTreeViewModel(new PublishedFolderTreeService(assayManager));
            // Both handlers are removed again in Dispose.
            FolderTreeViewModel.SelectedFolderChanged += SelectedFolderChanged;
            FolderTreeViewModel.ReloadSelectedFolder += ReloadFolder;

            _help = help;
            _controlSoftwareMode = controlSoftwareMode;

            Title = TitleName;
            InfoPanelViewModel = new InfoPanelViewModel("Procedure details");
            // Column layout for the procedure grid: name, published revision, creator, effective
            // date, status, modification data and type are shown, while instrument type, version
            // and the extra columns stay hidden.
            FolderItemsGridViewModel.NameVisible = true;
            FolderItemsGridViewModel.PublishedProcedureVersionVisible = true;
            FolderItemsGridViewModel.CreatedByVisible = true;
            FolderItemsGridViewModel.EffectiveDateVisible = true;
            FolderItemsGridViewModel.InstrumentTypeVisible = false;
            FolderItemsGridViewModel.StatusVisible = true;
            FolderItemsGridViewModel.ModifiedOnVisible = true;
            FolderItemsGridViewModel.ModifiedByVisible = true;
            FolderItemsGridViewModel.TypeVisible = true;
            FolderItemsGridViewModel.ShowExtraColumns = false;
            FolderItemsGridViewModel.HideShowMoreColumns = true;
            FolderItemsGridViewModel.VersionVisible = false;
            // Default grid sort is by name, ascending.
            FolderItemsGridViewModel.SortColumn = PagedListSortColumn.Name;
            FolderItemsGridViewModel.SortColumnName = "Name";
            FolderItemsGridViewModel.IsAscending = true;

            // The service talks to the database of the logged-in session through its connection
            // string.
            PublishedProcedureService = new PublishedProcedureService(securityHandler.Database.ConnectionString);

            _callback = callback;

            // Starts with zero items; the real total is set by CreatePublishedProceduresViewModels
            // after each query.
            PaginationPanelViewModel = new PaginationPanelViewModel(0);
            PaginationPanelViewModel.PageSelectionChanged += PageSelectionChanged;

            AddCommand = new DelegateCommand(EnterAddMode);

            // The published tree is read-only here: no rename, remove, import or drag and drop.
            FolderTreeViewModel.EnableRename = false;
            FolderTreeViewModel.EnableRemove = false;
            FolderTreeViewModel.EnableImport = false;
            FolderTreeViewModel.EnableDragDrop = false;
            // First() throws InvalidOperationException if the published tree has no root folders.
            // The handlers are subscribed above, so any selection event raised by this call
            // already reaches UpdateSelectedFolder.
            FolderTreeViewModel.SetSelectedFolder(assayManager.PublishedFolderTreeModel.RootFolders.First().FolderId);
        }

        private void SelectedFolderChanged(object sender, EventArgs e)
        {
            UpdateSelectedFolder();
        }

        /// <summary>
        /// With no selected folder, the path becomes empty and the ID becomes Guid.Empty, which
        /// makes HasSelectedFolder false and switches the new-procedure tooltip to its hint text.
        /// </summary>
        private void UpdateSelectedFolder()
        {
            FolderPath = FolderTreeViewModel.SelectedFolder != null ? FolderTreeViewModel.SelectedFolder.GetFolderPath : "";
            SelectedFolderId = FolderTreeViewModel.SelectedFolder?.Id ?? Guid.Empty;
        }

        /// <summary>
        /// Forwards the tree's reload request to the base class overload that takes the event
        /// arguments.
        /// </summary>
        private void ReloadFolder(object sender, EventArgs e)
        {
            base.FolderChangeReload(e);
        }

        /// <summary>
        /// Reloads this folder's procedures first and refreshes the folder-dependent bindings, then
        /// lets the base class do its own reload.
        /// </summary>
        public override void FolderChangeReload(bool keepPage)
        {
            LoadPublishedProcedureData();

            RaisePropertyChanged(() => HasSelectedFolder);
            RaisePropertyChanged(() => NewPublishedProcedureButtonTooltip);

            base.FolderChangeReload(keepPage);
        }

        public PublishedProcedureService PublishedProcedureService { get; }

        /// <summary>
        /// The setter raises a change notification on every assignment, even when the same list is
        /// set again.
        /// </summary>
        public List<PublishedProcedureViewModel> PublishedProcedures
        {
            get { return _publishedProcedures; }
            private set
            {
                _publishedProcedures = value;
                RaisePropertyChanged(() => PublishedProcedures);
            }
        }

        public PaginationPanelViewModel PaginationPanelViewModel
        {
            get { return _paginationPanelViewModel; }
            set
            {
                if (_paginationPanelViewModel == value)
                {
                    return;
                }

                _paginationPanelViewModel = value;
                RaisePropertyChanged(() => PaginationPanelViewModel);
            }
        }

        /// <summary>
        /// Sort direction passed to the paged query; it is separate from
        /// FolderItemsGridViewModel.IsAscending and starts out false.
        /// </summary>
        public bool IsAscending { get; set; }
        public DelegateCommand AddCommand { get; }

        /// <summary>
        /// True in both add and edit mode; AddEditMode raises the notifications for this property
        /// and IsEditMode.
        /// </summary>
        public bool IsAddEditMode => AddEditMode != AddEditStatus.None;

        public bool IsEditMode => AddEditMode == AddEditStatus.Edit;

        /// <summary>
        /// Holds the view model of the add/edit form; FinalizeStuff sets it back to null when
        /// leaving that form.
        /// </summary>
        public AddEditPublishedProcedureViewModel AddEditPublishedProcedureViewModel
        {
            get { return _addPublishedProcedureViewModel; }
            set
            {
                _addPublishedProcedureViewModel = value;
                RaisePropertyChanged(() => AddEditPublishedProcedureViewModel);
            }
        }

        /// <summary>
        /// Assigning the same instance is ignored. Otherwise the details panel is cleared and, for
        /// a non-null procedure, refilled. The path joins FolderPath and the name with a backslash,
        /// e.g. folder "QC\Assays" and name "P1" give "QC\Assays\P1". The dependent properties are
        /// then notified.
        /// </summary>
        public PublishedProcedureViewModel SelectedPublishedProcedure
        {
            get { return _selectedPublishedProcedure; }
            set
            {
                if (_selectedPublishedProcedure == value)
                {
                    return;
                }

                _selectedPublishedProcedure = value;

                ProcedureInfo.Clear();
                if (_selectedPublishedProcedure != null)
                {
                    ProcedureInfo.Subtitle = _selectedPublishedProcedure.Name;
                    ProcedureInfo.AddInfo("Path", (FolderPath + @"\" + _selectedPublishedProcedure.Name));
                    ProcedureInfo.AddInfo("Procedure description", _selectedPublishedProcedure.Description);
                    ProcedureInfo.AddInfo("Revision comment", _selectedPublishedProcedure.Comment);
                }

                RaisePropertyChanged(() => ShowVersionHistory);
                RaisePropertyChanged(() => SelectedPublishedProcedureName);
                RaisePropertyChanged(() => SelectedProcedureVersionHistory);
                RaisePropertyChanged(() => SelectedPublishedProcedure);
            }
        }

        /// <summary>
        /// Every assignment clears the revision panel; a null entry leaves it empty. Otherwise the
        /// subtitle is built from the version, e.g. version 3 gives "Revision 3".
        /// </summary>
        public PublishedProcedureVersionHistoryEntryViewModel SelectedProcedureVersionHistoryEntry
        {
            get { return _selectedProcedureVersionHistoryEntry; }
            set
            {
                _selectedProcedureVersionHistoryEntry = value;

                ProcedureVersionInfo.Clear();
                if (_selectedProcedureVersionHistoryEntry == null)
                {
                    return;
                }

                ProcedureVersionInfo.Subtitle = "Revision " + _selectedProcedureVersionHistoryEntry.Version;
                ProcedureVersionInfo.AddInfo("Revision comment", _selectedProcedureVersionHistoryEntry.Comment);
            }
        }

        /// <summary>
        /// A folder counts as selected when its ID is not Guid.Empty, the value
        /// UpdateSelectedFolder uses for no selection.
        /// </summary>
        public bool HasSelectedFolder
        {
            get { return SelectedFolderId != Guid.Empty; }
        }

        public bool ShowVersionHistory
        {
            get { return SelectedPublishedProcedure != null; }
        }

        public string NewPublishedProcedureButtonTooltip
        {
            get
            {
                if (!HasSelectedFolder)
                {
                    return "Select or add a folder to create a new procedure";
                }
                return "Create a new procedure";
            }
        }

        public string SelectedPublishedProcedureName => SelectedPublishedProcedure != null ? SelectedPublishedProcedure.Name : "";
        /// <summary>
        /// Builds a new history list from the database on every read, so each change notification
        /// triggers a fresh query; it is null when nothing is selected.
        /// </summary>
        public List<PublishedProcedureVersionHistoryEntryViewModel> SelectedProcedureVersionHistory => SelectedPublishedProcedure?.CreateVersionhistory(SecurityHandler.Database.ConnectionString);

        /// <summary>
        /// Remembers the selected procedure's ID, rebuilds the current page, then selects the entry
        /// with the same ID again. If that procedure is no longer on the page, FirstOrDefault
        /// yields null and the selection is cleared.
        /// </summary>
        public void LoadPublishedProcedureData()
        {
            var selection = SelectedPublishedProcedure?.PublishedProcedureModel.PublishedProcedureId ?? Guid.Empty;
            PublishedProcedures = CreatePublishedProceduresViewModels();
            SelectedPublishedProcedure = PublishedProcedures.FirstOrDefault(a => a.PublishedProcedureModel.PublishedProcedureId == selection);
        }

        /// <summary>
        /// Queries one page for the selected folder using the pager's current page and page size
        /// plus IsAscending. It wraps each entity with this view model and the method callback,
        /// then updates the pager's total so its page count follows the folder contents.
        /// </summary>
        private List<PublishedProcedureViewModel> CreatePublishedProceduresViewModels()
        {
            var procedures = new List<PublishedProcedureViewModel>();
            var entities = FolderItemsModel.GetPagedPublishedProcedureByFolderId(true, PaginationPanelViewModel.ShownPage, PaginationPanelViewModel.PageSize, IsAscending, SelectedFolderId);
            foreach (var procedure in entities.Entities)
            {
                procedures.Add(new PublishedProcedureViewModel(procedure, this, _callback));
            }

            PaginationPanelViewModel.SetTotalNumberOfItems(entities.TotalCount, true);
            
            return procedures;
        }

        /// <summary>
        /// A page change only rebuilds the list; unlike LoadPublishedProcedureData, it does not try
        /// to restore the selection.
        /// </summary>
        internal void PageSelectionChanged(object sender, EventArgs e)
        {
            PublishedProcedures = CreatePublishedProceduresViewModels();
        }

        /// <summary>
        /// Leaves the add/edit form without saving anything; FinalizeStuff also restores the
        /// general help page and drops the form view model.
        /// </summary>
        public void CancelAdd()
        {
            AddEditMode = AddEditStatus.None;
            FinalizeStuff();
        }

        /// <summary>
        /// Shows the save dialog, prefilled with the procedure name and the latest version's
        /// description, or an empty string when there are no versions. On OK it moves the procedure
        /// to the folder chosen in the dialog, copies the edited description back into that latest
        /// version and returns true. Cancel or any other result returns false without changes.
        /// </summary>
        public bool SaveMethodDialog(PublishedProcedure procedure, bool isServiceMode)
        {
            if (procedure == null)
            {
                throw new ArgumentNullException(nameof(procedure));
            }

            var latest = procedure.PublishedVersions.LastOrDefault();
            using (var vm = new SaveDialogViewModel(AssayManager, DialogService, ProgressService, SecurityHandler,
                procedure.Name, latest != null ? latest.Description : "", SaveDialogType.PublishedProcedure, isServiceMode, true))
            {
                bool? result = DialogService.ShowModalDialog(vm);
                if (result == true)
                {
                    procedure.Folder = PublishedProcedureService.GetPublishedFolder(vm.FolderTreeViewModel.SelectedFolder.Id);
                    if (latest != null)
                    {
                        latest.Description = vm.ItemDescription;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Withdraws the selected procedure. With nothing selected, the private overload throws
        /// ArgumentNullException. When the dialog is cancelled, nothing is reloaded.
        /// </summary>
        public void WithdrawPublishedProcedure()
        {
            var publishedProcedure = SelectedPublishedProcedure?.PublishedProcedureModel;
            var success = WithdrawPublishedProcedure(publishedProcedure);
            if (success == false)
            {
                return;
            }

            LoadPublishedProcedureData();
            RaisePropertyChanged(() => PublishedProcedures);
        }

        /// <summary>
        /// Chooses the help page for the current mode: new-procedure page in Add, revise page in
        /// Edit, general page otherwise. Without a help manager it does nothing.
        /// </summary>
        public void SetCurrentHelpContext()
        {
            switch (AddEditMode)
            {
                case AddEditStatus.Add:
                    if (_help != null) _help.CurrentContext = new GxPHelpContext(HelpPages.GxPNewProcedureId);
                    break;
                case AddEditStatus.Edit:
                    if (_help != null) _help.CurrentContext = new GxPHelpContext(HelpPages.GxPReviseGxpProcedureId);
                    break;
                default:
                    if (_help != null) _help.CurrentContext = new GxPHelpContext(HelpPages.GxPManageProceduresGeneral);
                    break;
            }
        }

        /// <summary>
        /// Builds a new version from the add/edit form. The placeholder description stays only when
        /// no method template is chosen, and VersionNumber 1 holds for new procedures only, because
        /// SaveNewPublishedVersion renumbers revisions. A withdrawn flag on the form gives status
        /// Cancelled, otherwise None.
        /// </summary>
        public void SaveAdd()
        {
            const int versionNumber = 1;
            const string description = "Procedure description?";
            var newPublishedVersion = new PublishedVersion
            {
                VersionNumber = versionNumber,
                Description = description,
                Comment = AddEditPublishedProcedureViewModel.NewPublishedProcedure.Comment,
                CreatedDate = DateTimeOffset.Now,
                EffectiveDate = (DateTimeOffset)AddEditPublishedProcedureViewModel.NewPublishedProcedure.EffectiveDate,
                Status = AddEditPublishedProcedureViewModel.NewPublishedProcedure.IsWithdrawn ? PublishedStatus.Cancelled : PublishedStatus.None,
                Version = PublishedProcedureService.GetVersion(SecurityHandler.SoftwareVersion.VersionId),
                CreatedBy = PublishedProcedureService.GetUser(SecurityHandler.User.UserId)
            };

            // A method template that is unchanged from the procedure's current one is reused as
            // is. Any other template is copied into a new MethodTemplateVersion with a fresh
            // sequential ID and the current time as creation date. Its users and software version
            // are resolved again through the service.
            var mtvm = AddEditPublishedProcedureViewModel.MethodTemplateVersionMapper;
            if (mtvm != null)
            {
                //check if this is just a renamed current template or a new one.
                if (AddEditPublishedProcedureViewModel.NewPublishedProcedure.MethodTemplateVersion != null &&
                    AddEditPublishedProcedureViewModel.NewPublishedProcedure.MethodTemplateVersion.MethodTemplateVersionId ==
                    mtvm.MethodTemplateVersionId)
                {
                    // if this is just the same mtv, but renamed set the object to the current one.
                    newPublishedVersion.MethodTemplateVersion = AddEditPublishedProcedureViewModel.NewPublishedProcedure.MethodTemplateVersion;
                }
                else
                {
                    //this is a new template --- Make a new MethodTemplateVersion object and assign all the fields.
                    newPublishedVersion.MethodTemplateVersion = new MethodTemplateVersion
                    {
                        MethodTemplateVersionId = SequentialGuidGenerator.NewSequentialGuid(),
                        MethodTemplateId = mtvm.MethodTemplateId,
                        Name = mtvm.Name,
                        Description = mtvm.Description,
                        Definition = mtvm.Definition,
                        DefinitionVersion = mtvm.DefinitionVersion,
                        ModifiedDate = mtvm.ModifiedDate,
                        RunProtocol = mtvm.RunProtocol,
                        Application = mtvm.Application,
                        CreatedDate = DateTimeOffset.Now,
                        MethodTemplateType = mtvm.MethodTemplateType,
                        SolratoUserCreatedBy = PublishedProcedureService.GetUser(mtvm.SolratoUserCreatedBy.UserId),
                        SolratoUserModifiedBy = PublishedProcedureService.GetUser(mtvm.SolratoUserModifiedBy.UserId),
                        Version = PublishedProcedureService.GetVersion(mtvm.Version.VersionId)
                    };

                    // Only each feature's Value is carried over into new
                    // FeatureMethodTemplateVersion rows.
                    foreach (var temp in mtvm.Features)
                    {
                        newPublishedVersion.MethodTemplateVersion.Features.Add(new FeatureMethodTemplateVersion
                        {
                            Value = temp.Value
                        });
                    }
                }

                // With a method template, the version's description comes from the form instead of
                // the placeholder.
                newPublishedVersion.MethodTemplateName = mtvm.Name;
                newPublishedVersion.Description = AddEditPublishedProcedureViewModel.NewPublishedProcedure.Description;
            }

            // Same reuse-or-copy rule for the evaluation template; a missing ModifiedDate falls
            // back to the template's CreatedDate.
            var etvm = AddEditPublishedProcedureViewModel.EvaluationTemplateVersionMapper;
            if (etvm != null)
            {
                //check if this is just a renamed current template or a new one.
                if (AddEditPublishedProcedureViewModel.NewPublishedProcedure.EvaluationTemplateVersion != null &&
                    AddEditPublishedProcedureViewModel.NewPublishedProcedure.EvaluationTemplateVersion.EvaluationTemplateVersionId ==
                    etvm.EvaluationTemplateVersionId)
                {
                    newPublishedVersion.EvaluationTemplateVersion = AddEditPublishedProcedureViewModel.NewPublishedProcedure.EvaluationTemplateVersion;
                }
                else
                {
                    //this is a new template --- Make a new EvaluationTemplateVersion object and assign all the fields.
                    newPublishedVersion.EvaluationTemplateVersion = new EvaluationTemplateVersion
                    {
                        EvaluationTemplateVersionId = SequentialGuidGenerator.NewSequentialGuid(),
                        EvaluationTemplateId = etvm.EvaluationTemplateId,
                        Name = etvm.Name,
                        Description = etvm.Description,
                        Definition = etvm.Definition,
                        DefinitionVersion = etvm.DefinitionVersion,
                        ModifiedDate = etvm.ModifiedDate ?? etvm.CreatedDate,
                        CreatedDate = DateTimeOffset.Now,
                        CreatedBySolratoUser = PublishedProcedureService.GetUser(etvm.CreatedBySolratoUser.UserId),
                        ModifiedBySolratoUser = PublishedProcedureService.GetUser(etvm.ModifiedBySolratoUser.UserId),
                        Version = PublishedProcedureService.GetVersion(etvm.Version.VersionId)
                    };

                    // Evaluation features are not copied; each one is looked up by its FeatureId
                    // through the service.
                    foreach (var feature in etvm.FeatureValues)
                    {
                        newPublishedVersion.EvaluationTemplateVersion.FeatureValues.Add(PublishedProcedureService.GetEvaluationFeature(feature.FeatureId));
                    }
                }

                newPublishedVersion.EvaluationTemplateName = etvm.Name;

                // Checks the feature values of whichever evaluation version was chosen above. If
                // they are not allowed in a regulated procedure, an error is shown and nothing is
                // saved, and the form stays open.
                var (isSupported, message) = EvaluationTemplateSupportManager.IsSupportedInRegulatedProcedure(newPublishedVersion.EvaluationTemplateVersion.FeatureValues);
                if (!isSupported)
                {
                    DialogService.ShowMessageBoxError(message);
                    return;
                }
            }

            // In add mode a whole new procedure is created; otherwise the version is stored as the
            // next revision of the selected procedure.
            if (AddEditPublishedProcedureViewModel.IsAddMode)
            {
                // False means the folder dialog was cancelled; the form stays open and nothing is
                // reloaded.
                if (!CreateAndSaveNewPublishedProcedure(newPublishedVersion))
                {
                    return;
                }
            }
            else
            {
                SaveNewPublishedVersion(newPublishedVersion);
                SelectedPublishedProcedure.PublishedProcedureModel.PublishedVersions.Add(newPublishedVersion);
            }

            // Reloads the page and restores the selection by ID before closing the form.
            LoadPublishedProcedureData();
            RaisePropertyChanged(() => PublishedProcedures);
            FinalizeStuff();
        }

        /// <summary>
        /// Closes the add/edit form: resets the mode, returns help to the general page and drops
        /// the form view model.
        /// </summary>
        private void FinalizeStuff()
        {
            AddEditMode = AddEditStatus.None;
            if (_help != null) _help.CurrentContext = new GxPHelpContext(HelpPages.GxPManageProceduresGeneral);
            AddEditPublishedProcedureViewModel = null;
        }

        /// <summary>
        /// Only an actual change of mode raises notifications for IsAddEditMode and IsEditMode.
        /// </summary>
        private AddEditStatus AddEditMode
        {
            get { return _addEditMode; }
            set
            {
                if (_addEditMode == value)
                {
                    return;
                }

                _addEditMode = value;
                RaisePropertyChanged(() => IsAddEditMode);
                RaisePropertyChanged(() => IsEditMode);
            }
        }

        /// <summary>
        /// Numbers the new version one above the last entry in the list, or 1 for an empty list;
        /// e.g. a last version of 3 gives 4. The version is added to the in-memory list before
        /// saving. If adding or saving throws, it is removed from the list again and the exception
        /// is rethrown. Requires a selected procedure.
        /// </summary>
        private void SaveNewPublishedVersion(PublishedVersion newVersion)
        {
            var procedure = SelectedPublishedProcedure.PublishedProcedureModel;
            var versions = procedure.PublishedVersions;
            newVersion.VersionNumber = versions.LastOrDefault() == null ? 1 : versions.Last().VersionNumber + 1;
            versions.Add(newVersion);
            try
            {
                newVersion.PublishedProcedureId = procedure.PublishedProcedureId;
                PublishedProcedureService.Add(newVersion);
                PublishedProcedureService.Save();
            }
            catch (Exception)
            {
                versions.Remove(newVersion);
                throw;
            }
        }

        /// <summary>
        /// Creates a procedure with a new sequential ID and the form's name in the selected folder.
        /// If the folder cannot be found, the save dialog must pick one, and cancelling it returns
        /// false before anything is added to the service. If saving fails with a
        /// DatabaseUpdateFailedException or a DatabaseException, the procedure is removed from the
        /// service again and the exception is rethrown; other exceptions pass through without that
        /// removal.
        /// </summary>
        private bool CreateAndSaveNewPublishedProcedure(PublishedVersion newVersion)
        {
            var procedure = new PublishedProcedure
            {
                PublishedProcedureId = SequentialGuidGenerator.NewSequentialGuid(),
                Folder = PublishedProcedureService.GetPublishedFolder(SelectedFolderId),
                Name = AddEditPublishedProcedureViewModel.NewPublishedProcedure.Name
            };
            procedure.PublishedVersions.Add(newVersion);

            if (procedure.Folder == null && !SaveMethodDialog(procedure, false))
            {
                return false;
            }

            PublishedProcedureService.Add(procedure);
            try
            {
                PublishedProcedureService.Save();
            }
            catch (DatabaseUpdateFailedException)
            {
                PublishedProcedureService.Remove(procedure);
                throw;
            }
            catch (DatabaseException)
            {
                PublishedProcedureService.Remove(procedure);
                throw;
            }

            return true;
        }

        /// <summary>
        /// Requires a procedure with at least one version; otherwise it throws
        /// ArgumentNullException. Cancelling the password dialog returns false. On OK it reloads
        /// the latest version from the database and appends a new Cancelled version, effective now,
        /// that keeps both templates and the description, with the dialog's comment.
        /// SaveNewPublishedVersion gives it the next version number.
        /// </summary>
        private bool WithdrawPublishedProcedure(PublishedProcedure procedure)
        {
            if (procedure == null)
            {
                throw new ArgumentNullException(nameof(procedure));
            }

            var lastPublishedVersion = procedure.PublishedVersions.LastOrDefault();
            if (lastPublishedVersion == null)
            {
                throw new ArgumentNullException(nameof(lastPublishedVersion));
            }

            string comment;
            using (var vm = new PasswordDialogViewModel(DialogService, "Withdraw regulated procedure"))
            {
                bool? result = DialogService.ShowModalDialog(vm);
                if (result != true)
                {
                    return false;
                }

                comment = vm.Comment;
            }

            var currentVersion = PublishedProcedureService.GetPublishedVersion(procedure.PublishedProcedureId, lastPublishedVersion.VersionNumber);
            var withdrawnVersion = new PublishedVersion
            {
                MethodTemplateName = currentVersion.MethodTemplateName,
                MethodTemplateVersion = currentVersion.MethodTemplateVersion,
                EvaluationTemplateName = currentVersion.EvaluationTemplateName,
                EvaluationTemplateVersion = currentVersion.EvaluationTemplateVersion,
                Description = currentVersion.Description,
                Version = PublishedProcedureService.GetVersion(SecurityHandler.SoftwareVersion.VersionId),
                CreatedBy = PublishedProcedureService.GetUser(SecurityHandler.User.UserId),
                CreatedDate = DateTimeOffset.Now,
                EffectiveDate = DateTimeOffset.Now,
                Status = PublishedStatus.Cancelled,
                Comment = comment
            };

            SaveNewPublishedVersion(withdrawnVersion);
            return true;
        }

        /// <summary>
        /// Switches to edit mode and builds the form from the current selection, then shows the
        /// revise help page.
        /// </summary>
        public void EditPublishedProcedure()
        {
            AddEditMode = AddEditStatus.Edit;
            AddEditPublishedProcedureViewModel = new AddEditPublishedProcedureViewModel(AssayManager, DialogService, ProgressService, SecurityHandler, SelectedPublishedProcedure, this);
            if (_help != null) _help.CurrentContext = new GxPHelpContext(HelpPages.GxPReviseGxpProcedureId);
        }

        /// <summary>
        /// Target of AddCommand: opens an empty form in add mode and shows the new-procedure help
        /// page.
        /// </summary>
        private void EnterAddMode()
        {
            AddEditMode = AddEditStatus.Add;
            AddEditPublishedProcedureViewModel = new AddEditPublishedProcedureViewModel(AssayManager, DialogService, ProgressService, SecurityHandler, this);
            if (_help != null) _help.CurrentContext = new GxPHelpContext(HelpPages.GxPNewProcedureId);
        }

        public void RefreshData()
        {
            FolderTreeViewModel.RefreshTreeAndFolderItems();
        }

        /// <summary>
        /// Runs only once; with disposing set, it unhooks the tree events wired in the constructor
        /// before the base class disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                FolderTreeViewModel.SelectedFolderChanged -= SelectedFolderChanged;
                FolderTreeViewModel.ReloadSelectedFolder -= ReloadFolder;
            }

            _disposed = true;
            base.Dispose(disposing);
        }

        private readonly IHelpManager _help;
        private readonly bool _controlSoftwareMode;
        private const string TitleName = "Manage procedures";
        private readonly IShowMethodCallback _callback;
        private AddEditStatus _addEditMode;
        private AddEditPublishedProcedureViewModel _addPublishedProcedureViewModel;
        private PublishedProcedureViewModel _selectedPublishedProcedure;
        private PaginationPanelViewModel _paginationPanelViewModel;
        private List<PublishedProcedureViewModel> _publishedProcedures;
        private PublishedProcedureVersionHistoryEntryViewModel _selectedProcedureVersionHistoryEntry;
        private bool _disposed;

        /// <summary>
        /// None is the default value, so a new instance starts outside any add/edit form.
        /// </summary>
        private enum AddEditStatus
        {
            None = 0,
            Add = 1,
            Edit = 2
        }
    }
}
