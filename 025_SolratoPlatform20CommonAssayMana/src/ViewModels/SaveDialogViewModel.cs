/*
 * Drives a save dialog in which the user picks a target folder, sees the items already stored
 * there and enters a name and description. The constructor chooses a folder tree service and an
 * items list that match the dialog type, then links them through events. A folder change in the
 * tree sets the list's SelectedFolderId, and picking a row in the list copies its name into
 * ItemName. Save checks the name for duplicates in the chosen folder before closing with
 * DialogResult true, and Cancel clears the name and closes. Dispose detaches both event handlers
 * before disposing the tree and the list.
 */
using System;
using System.Text;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels {
    public class SaveDialogViewModel : DialogViewModelBase {
        private readonly AssayManager _assayManager;
        private readonly IDialogService _dialogService;
        private readonly SaveDialogType _typeOfSaveDialog;
        private FolderItemViewModel _selectedFolderItem;
        private string _itemName;
        private string _itemDescription;

        public FolderTreeViewModel FolderTreeViewModel { get; private set; }

        private FolderItemsViewModelBase _folderItems;
        private string _listLabelContent;
        private bool _disposed;

        public FolderItemsViewModelBase FolderItems {
            get { return _folderItems; }
        }

        /// <summary>
        /// Upper bound on the name length. The constructor passes it when truncating the initial
        /// name.
        /// </summary>
        public static int MaxItemLength { get { return 100; } }

        /// <summary>
        /// Reads the title of the items list, so it relies on the constructor having created that
        /// list. A run dialog, for example, reports "Runs".
        /// </summary>
        public string ItemType { get { return FolderItems.Title; } }

        public string ListLabelContent {
            get { return _listLabelContent; }
            set {
                _listLabelContent = value;
                RaisePropertyChanged(() => ListLabelContent);
            }
        }

        public FolderItemViewModel SelectedFolderItem {
            get { return _selectedFolderItem; }
            set {
                // Reassigning the same row is ignored. Selecting a row overwrites the typed name
                // with that row's name, while clearing the selection to null leaves the name as it
                // is.
                if (value == _selectedFolderItem) {
                    return;
                }
                _selectedFolderItem = value;
                RaisePropertyChanged(() => SelectedFolderItem);
                if (value != null) {
                    ItemName = value.Name;
                }
            }
        }

        public string ItemName {
            get { return _itemName; }
            set {
                // The equality check runs on the raw value before trimming, and only leading
                // whitespace is stripped here. For example, " Run 1 " is stored as "Run 1 ", and
                // SelectOK removes the trailing space later.
                if (value == _itemName) {
                    return;
                }
                if (!string.IsNullOrEmpty(value)) {
                    value = value.TrimStart();
                }
                _itemName = value;
                RaisePropertyChanged(() => ItemName);
                // Whether Save is enabled depends on the name, so every change re-evaluates it.
                OKCommand.RaiseCanExecuteChanged();
            }
        }

        public string ItemDescription {
            get { return _itemDescription; }
            set {
                if (value == _itemDescription) {
                    return;
                }
                _itemDescription = value;
                RaisePropertyChanged(() => ItemDescription);
            }
        }

        public DelegateCommand OKCommand { get; }
        public DelegateCommand CancelCommand { get; }
        public bool ItemNameVisible { get; set; }

        /// <summary>
        /// Shorthand that passes false for both service mode and control-software mode.
        /// </summary>
        public SaveDialogViewModel(AssayManager assayManager, IDialogService dialogService, IProgressService progressService, SolratoSessionInfo securityHandler,
            string name, string description, SaveDialogType typeOfSaveDialog)
            : this(assayManager, dialogService, progressService, securityHandler, name, description, typeOfSaveDialog, false, false) {
        }

        public SaveDialogViewModel(AssayManager assayManager, IDialogService dialogService, IProgressService progressService, SolratoSessionInfo securityHandler,
            string name, string description, SaveDialogType typeOfSaveDialog, bool isServiceMode, bool controlSoftwareMode)
            : base(name) {
            _assayManager = assayManager;
            _dialogService = dialogService;
            _typeOfSaveDialog = typeOfSaveDialog;

            // The commands must exist before ItemName is first assigned below. The ItemName setter
            // calls OKCommand.RaiseCanExecuteChanged and would hit a null command otherwise.
            OKCommand = new DelegateCommand(SelectOK, CheckSelectOK);
            CancelCommand = new DelegateCommand(SelectCancel, CheckSelectCancel);

            // Replaces whatever buttons the base dialog set up with exactly Save and Cancel, bound
            // to these commands.
            CommandButtonViewModels.Clear();
            CommandButtonViewModels.Add(new DialogCommandButtonViewModel("Save", OKCommand, false, true));
            CommandButtonViewModels.Add(new DialogCommandButtonViewModel("Cancel", CancelCommand, true, false));

            IFolderTreeService folderTreeService;
            // Published procedures use their own folder tree service, and every other type shares
            // the standard one.
            if (typeOfSaveDialog == SaveDialogType.PublishedProcedure) {
                folderTreeService = new PublishedFolderTreeService(assayManager);
            }
            else {
                folderTreeService = new FolderTreeService(assayManager);
            }
            FolderTreeViewModel = new FolderTreeViewModel(folderTreeService);
            // The incoming name goes through the ItemName setter, so after truncation to
            // MaxItemLength it also loses its leading whitespace.
            ItemName = DatabaseDefinitions.TruncateNameIfNecessary(name, MaxItemLength);
            ItemNameVisible = true;
            ItemDescription = description;

            // Each type gets its items list with double-click opening off and no folder tree of
            // its own. Runs and evaluations list both normal and GxP items, and published
            // procedures also hide the name field. An unknown type throws before any event is
            // wired.
            switch (typeOfSaveDialog) {
                case SaveDialogType.Run:
                    _folderItems = new RunItemsViewModel(assayManager, dialogService, progressService, securityHandler, false, GxPItemsMode.BothNormalAndGxP, null);
                    break;
                case SaveDialogType.Evaluation:
                    _folderItems = new EvaluationItemsViewModel(assayManager, dialogService, progressService, securityHandler, false, GxPItemsMode.BothNormalAndGxP, null);
                    break;
                case SaveDialogType.Method:
                    _folderItems = new MethodItemsViewModel(assayManager, dialogService, progressService, securityHandler, false, null);
                    break;
                case SaveDialogType.EvaluationMethod:
                    _folderItems = new EvaluationMethodItemsForSaveOpenDialogViewModel(assayManager, dialogService, progressService, securityHandler, false);
                    break;
                case SaveDialogType.PublishedProcedure:
                    ItemNameVisible = false;
                    _folderItems = new PublishedItemsViewModel(assayManager, dialogService, progressService, securityHandler, false);
                    break;
                default:
                    throw new ArgumentException("Unhandled save dialog type: " + typeOfSaveDialog);
            }

            // These grid settings override the column choices made in each list's own constructor.
            // For example, the run list's status and modified-by columns are hidden here.
            _folderItems.FolderItemsGridViewModel.NameVisible = true;
            _folderItems.FolderItemsGridViewModel.StatusVisible = false;
            _folderItems.FolderItemsGridViewModel.ModifiedOnVisible = true;
            _folderItems.FolderItemsGridViewModel.ModifiedByVisible = false;
            _folderItems.FolderItemsGridViewModel.ShowExtraColumns = false;
            _folderItems.FolderItemsGridViewModel.HideShowMoreColumns = true;

            _folderItems.IsServiceMode = isServiceMode;

            // The handlers are attached before SetSelectedFolder so that any folder change raised
            // during that call reaches UpdateSelectedFolder and points the list at that folder.
            FolderTreeViewModel.SelectedFolderChanged += SelectedFolderChanged;
            FolderItems.SelectedItemChanged += SelectedFolderItemChanged;

            FolderTreeViewModel.SetSelectedFolder();
        }

        private void SelectedFolderItemChanged(object sender, EventArgs e) {
            UpdatedSelectedFolderItem();
        }

        private void UpdatedSelectedFolderItem() {
            SelectedFolderItem = FolderItems.SelectedItem;
        }

        private void SelectedFolderChanged(object sender, EventArgs e) {
            UpdateSelectedFolder();
        }

        private void UpdateSelectedFolder() {
			// With no folder selected, the list gets Guid.Empty. Raising FolderItems lets the view
			// rebind, and Save is re-checked because it needs a selected folder.
			_folderItems.SelectedFolderId = FolderTreeViewModel.SelectedFolder?.Id ?? Guid.Empty;
            RaisePropertyChanged(() => FolderItems);
            OKCommand.RaiseCanExecuteChanged();
        }

        private void SelectOK() {
            // A full trim means the duplicate check and the saved name both use the name without
            // surrounding spaces. The assignment goes through the setter, so Save is re-checked.
            ItemName = ItemName.Trim();

            var itemAlreadyExists = false;
            // Only the four listed types are looked up. For a published procedure
            // itemAlreadyExists stays false, and the dialog closes without any check.
            switch (_typeOfSaveDialog) {
                case SaveDialogType.Run:
                    itemAlreadyExists = _assayManager.UsageReader.CheckIfRunNameExists(ItemName, _folderItems.SelectedFolderId);
                    break;
                case SaveDialogType.Method:
                    itemAlreadyExists = _assayManager.UsageReader.CheckIfRunMethodNameExists(ItemName, _folderItems.SelectedFolderId);
                    break;
                case SaveDialogType.Evaluation:
                    itemAlreadyExists = _assayManager.UsageReader.CheckIfEvaluationNameExists(ItemName, _folderItems.SelectedFolderId);
                    break;
                case SaveDialogType.EvaluationMethod:
                    itemAlreadyExists = _assayManager.UsageReader.CheckIfEvaluationMethodNameExists(ItemName, _folderItems.SelectedFolderId);
                    break;
            }

            // On a duplicate the dialog stays open and DialogResult is not set, so the user can
            // change the name and press Save again.
            if (itemAlreadyExists) {
                _dialogService.ShowMessageBoxInfo(CreateItemAlreadyExistsMessage());
                return;
            }

            DialogResult = true;
            OnRequestClosed();
        }

        /// <summary>
        /// Picks the article by type. Example: an evaluation named Eval1 gives "An evaluation with
        /// the name Eval1 already exists.", then a line break and "Please choose another name."
        /// </summary>
        private string CreateItemAlreadyExistsMessage() {
            var message = new StringBuilder();
            if (_typeOfSaveDialog == SaveDialogType.Evaluation || _typeOfSaveDialog == SaveDialogType.EvaluationMethod) {
                message.Append("An ");
            }
            else {
                message.Append("A ");
            }

            switch (_typeOfSaveDialog) {
                case SaveDialogType.Run:
                    message.Append("run ");
                    break;
                case SaveDialogType.Method:
                    message.Append("method ");
                    break;
                case SaveDialogType.Evaluation:
                    message.Append("evaluation ");
                    break;
                case SaveDialogType.EvaluationMethod:
                    message.Append("evaluation method ");
                    break;
            }

            message.Append("with the name ").Append(ItemName).Append(" already exists.")
                .AppendLine().Append("Please choose another name.");
            return message.ToString();
        }

        /// <summary>
        /// Save is enabled only when a folder is selected and the name has a non-whitespace
        /// character. A name of "   ", for example, keeps it disabled.
        /// </summary>
        private bool CheckSelectOK() {
            return
                FolderTreeViewModel.SelectedFolder != null &&
                ItemName.Trim().Length > 0;
        }

        private void SelectCancel() {
            // Clearing ItemName means a caller reading it after Cancel finds no name. DialogResult
            // is not set here.
            ItemName = string.Empty;
            OnRequestClosed();
        }

        private bool CheckSelectCancel() {
            return true;
        }

        /// <summary>
        /// The _disposed flag makes the cleanup run once. Each handler is detached before its
        /// source is disposed and the reference is nulled, and base.Dispose is still called on
        /// every call.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (!_disposed) {
                if (disposing) {
                    if (FolderTreeViewModel != null) {
                        FolderTreeViewModel.SelectedFolderChanged -= SelectedFolderChanged;
                        FolderTreeViewModel.Dispose();
                        FolderTreeViewModel = null;
                    }
                    if (FolderItems != null) {
                        FolderItems.SelectedItemChanged -= SelectedFolderItemChanged;
                        FolderItems.Dispose();
                        _folderItems = null;
                    }
                }

                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
