/*
 * Builds a tree of FolderViewModel objects from the root folders of the shared FolderTreeModel and
 * keeps the tree's selection in step with the model's SelectedFolder. Folder commands act on the
 * selected folder view model and are gated by the Enable flags. RefreshTree and
 * ReloadSelectedFolder events from every folder view model are relayed upward. When the folder
 * tree service raises FolderTreeInvalidated, the whole collection is rebuilt from the model and
 * the selection restored. Dispose detaches from the service and from every folder view model still
 * in the tree.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Interfaces;

#endregion

namespace Solrato.Platform20.Common.AssayManagement.ViewModels {
	/// <summary>
	/// Viewmodel Container for managing the display of the folder tree.
	/// </summary>
	public class FolderTreeViewModel : ValidatingViewModel, IReloadSelectedFolderCallback, IFolderTreeCommandEnableFlags {
		private readonly IFolderTreeService _folderTreeService;
		/// <summary>
		/// Null when the one-argument constructor is used; then child view models get no callback
		/// and moves propagate no refresh.
		/// </summary>
		private readonly IRefreshTreeCallback _refreshTreeCallback;
		/// <summary>
		/// Backing field for SelectedFolder, assigned only inside the SelectedFolder setter.
		/// </summary>
		private FolderViewModel _selectedFolder;

		public event EventHandler ReloadSelectedFolder;
		public event EventHandler SelectedFolderChanged;

		private FolderTreeModel Model {
			get;
		}

	    private bool _disposed;

	    /// <summary>
	    /// The model's RootFolders must already be filled, since converting a null list throws
	    /// ArgumentNullException. All Enable flags start true.
	    /// </summary>
	    public FolderTreeViewModel(IFolderTreeService folderTreeService) {
			Model = folderTreeService.FolderTreeModel;
			_folderTreeService = folderTreeService;
			_folderTreeService.FolderTreeInvalidated += OnTreeInvalidate;

			Folders = ConvertToFolderViewModelCollection(Model.RootFolders);
			EnableRename = true;
			EnableRemove = true;
			EnableImport = true;
			EnableDragDrop = true;
			EnableAdd = true;
		}

		public FolderTreeViewModel(IFolderTreeService folderTreeService, IRefreshTreeCallback refreshTreeCallback) {
			Model = folderTreeService.FolderTreeModel;
			_folderTreeService = folderTreeService;
			_folderTreeService.FolderTreeInvalidated += OnTreeInvalidate;
            _refreshTreeCallback = refreshTreeCallback;

			Folders = ConvertToFolderViewModelCollection(Model.RootFolders);
			EnableRename = true;
			EnableRemove = true;
			EnableImport = true;
			EnableDragDrop = true;
			EnableAdd = true;
		}

		private void OnTreeInvalidate() {
			RefreshTreeFromModel();
		}

		public void SetSelectedFolder() {
            if (Model.SelectedFolder == null) {
                // If no selected folder is present, try with default folder
                Model.SelectedFolder = Model.RootFolders.First();
            }
			// If the fallback above ran on an empty RootFolders, First has already thrown
			// InvalidOperationException.
			SetSelectedFolder(Model.SelectedFolder.FolderId);
		}

		public void SetSelectedFolder(Guid folderId) {
			// Searches the current view-model tree; an id that is not in it leaves the selection
			// unchanged.
			FolderViewModel result = GetFoldersFlattened.FirstOrDefault(f => f.FolderItem.FolderId == folderId);
            if (result == null) return;

            // Assigning through the property updates the model, the commands and the listeners;
            // IsSelected is then set for the view.
            SelectedFolder = result;
            result.IsSelected = true;
		}

		public void RefreshTreeFromModel() {
			// Clearing first empties the old collection for anything still bound to it, before the
			// new instance replaces it.
			Folders.Clear();
			Folders = ConvertToFolderViewModelCollection(Model.RootFolders);
			// A new collection instance is assigned, so bindings learn of it only through this
			// notification.
			RaisePropertyChanged(() => Folders);
			// Restores the selection from Model.SelectedFolder, which survives the rebuild because
			// the model object is not replaced.
			SetSelectedFolder();
		}

		public void RefreshTreeAndFolderItems() {
			// Does not rebuild Folders itself; it resets the assay manager service through
			// RefreshTree.
			RefreshTree();
		}

		/// <summary>
		/// Builds a new list on each read, in depth-first order with each folder before its
		/// children, so every caller pays a full tree walk.
		/// </summary>
		public IEnumerable<FolderViewModel> GetFoldersFlattened {
			get {
				var result = new List<FolderViewModel>();
				foreach (var folder in Folders) {
					result.AddRange(GetRootTreeFlattened(folder));
				}
				return result;
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
		private void RaiseSelectedFolderChanged() {
			// Listeners get the event first, then bindings get the SelectedFolder property change.
			SelectedFolderChanged?.Invoke(this, EventArgs.Empty);
            RaisePropertyChanged(() => SelectedFolder);
		}

		internal void RefreshTree() {
			_folderTreeService.ResetAssayManagerService();
		}

		private FolderViewModel GetFolderViewModelOfCurrentlySelectedModelFolder() {
			// Reads Model.SelectedFolder.FolderId, so the model's selection must not be null when
			// this is called.
			return GetFoldersFlattened
                .FirstOrDefault(f => f.Id == Model.SelectedFolder.FolderId);
		}

		/// <summary>
		/// Enumerates into the root and any child folders.
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		private IEnumerable<FolderViewModel> GetRootTreeFlattened(FolderViewModel node) {
			// A null node is yielded once and ends that branch; otherwise each child's subtree
			// follows its parent recursively.
			yield return node;
			if (node == null) yield break;
			foreach (FolderViewModel child in node.Children) {
				foreach (var nested in GetRootTreeFlattened(child)) {
					yield return nested;
				}
			}
		}

		/// <summary>
		/// Every view model created here and in AddChildFolders is subscribed to RefreshTree and
		/// ReloadSelectedFolder; Dispose removes those handlers by walking the same tree.
		/// </summary>
		private ObservableCollection<FolderViewModel> ConvertToFolderViewModelCollection(IEnumerable<IFolder> rootFolders) {
			if (rootFolders == null) {
				throw new ArgumentNullException("rootFolders");
			}
			var result = new ObservableCollection<FolderViewModel>();

			foreach (var rootFolder in rootFolders) {
				// Root view models get null as their parent view model.
				var viewModel = new FolderViewModel(_folderTreeService, rootFolder, null,_refreshTreeCallback, this, this);
				viewModel.RefreshTree += RefreshTreeEventHandler;
				viewModel.ReloadSelectedFolder += RefreshFolderEventHandler;
				viewModel.Name = rootFolder.Name;
				result.Add(viewModel);

				// Only the first folder of Model.RootFolders is expanded, matched by FolderId;
				// with roots sorted A, B, C, only A opens.
				if (rootFolder.FolderId == Model.RootFolders.First().FolderId) {
					viewModel.IsExpanded = true;
				}

				AddChildFolders(rootFolder, viewModel);

			}

			return result;
		}

		private void RefreshTreeEventHandler(object sender, EventArgs e) {
			RefreshTreeAndFolderItems();
		}

		private void RefreshFolderEventHandler(object sender, EventArgs e) {
			ReloadSelectedFolder?.Invoke(this, e);
		}

		private void AddChildFolders(IFolder folder, FolderViewModel parentViewModel) {
			// Children are sorted by name here, while root order comes from the list passed in.
			foreach (var childFolder in folder.ChildFolders.OrderBy(f => f.Name)) {
				var childViewModel = new FolderViewModel(_folderTreeService, childFolder, parentViewModel, _refreshTreeCallback, this, this);
				childViewModel.RefreshTree += RefreshTreeEventHandler;
				childViewModel.ReloadSelectedFolder += RefreshFolderEventHandler;
				childViewModel.Name = childFolder.Name;
				parentViewModel.Children.Add(childViewModel);

				AddChildFolders(childFolder, childViewModel);
			}
		}

        private bool CheckRemoveCommandExecuted() {
            // All three must hold: a selected folder, that folder's own remove check, and
            // EnableRemove.
            return SelectedFolder != null && SelectedFolder.CheckRemoveCommandExecuted(null) && EnableRemove;
        }

        private void RemoveCommandExecuted() {
            // The selected view model is passed as the parameter to its own handler.
            SelectedFolder?.RemoveCommandExecuted(SelectedFolder);
        }

        private bool CheckStartEditCommandExecuted() {
            return SelectedFolder != null && SelectedFolder.CheckStartEditCommandExecuted(null) && EnableRename;
        }

        private void StartEditCommandExecuted() {
            SelectedFolder?.StartEditCommandExecuted(SelectedFolder);
        }

        private void AddCommandExecuted() {
            SelectedFolder?.AddCommandExecuted(SelectedFolder);
        }

        private void ImportCommandExecuted() {
            // Without a selection the import is skipped and no change event is raised.
            if (SelectedFolder == null) return;
            SelectedFolder.ImportCommandExecuted();
            // Raised after the import, so SelectedFolderChanged listeners run once the import call
            // has returned.
            RaiseSelectedFolderChanged();
        }

        #region METHODS

        public string ParentPath {
            get {
                // Each read opens a RunService on the session database's connection string and
                // disposes of it after the single path lookup.
                using (var runService = new RunService(_folderTreeService.SecurityHandler.Database.ConnectionString)) {
                    // Without a selection, a newly generated Guid is looked up instead.
                    var folderId = SelectedFolder?.Id ?? Guid.NewGuid();

                    var path = runService.GetFolderPath(folderId);
                    return path;
                }
            }
        }

        public void MoveToFolder(FolderItemViewModel dataToMove, Guid toFolderId) {
            // A null item or an empty target id makes the call a no-op, and no events are raised.
            if (dataToMove == null || toFolderId == Guid.Empty)
                return;

            _folderTreeService.MoveFolderItemToFolder(dataToMove, toFolderId);
            // After the move, the selection-changed event is raised and, when a callback exists, a
            // tree refresh is propagated.
            RaiseSelectedFolderChanged();
            _refreshTreeCallback?.PropagateTreeRefresh();
        }

        public void MoveToFolder(Guid folderToMoveId, Guid toFolderId) {
            // Either id being empty cancels the move in the same way as the overload above.
            if (folderToMoveId == Guid.Empty || toFolderId == Guid.Empty)
                return;

            _folderTreeService.MoveFolderItemToFolder(folderToMoveId, toFolderId);
            RaiseSelectedFolderChanged();
            _refreshTreeCallback?.PropagateTreeRefresh();
        }

        #endregion METHODS

        #region DELEGATECOMMAND

        public void ExecuteReloadSelectedFolder() {
            // No selection makes this a no-op; each call adds another pair of handlers to the
            // selected folder.
            if (SelectedFolder == null) return;

            SelectedFolder.RefreshTree += RefreshTreeEventHandler;
            SelectedFolder.ReloadSelectedFolder += RefreshFolderEventHandler;
        }

        private DelegateCommand _refreshTreeCommand;
        public DelegateCommand RefreshTreeCommand {
            get {
                // Commands are created on first read and then reused, so RaiseCanExecuteChanged
                // reaches the same instance the view binds to.
                return _refreshTreeCommand ?? (_refreshTreeCommand = new DelegateCommand(RefreshTreeAndFolderItems));
            }
        }

        private DelegateCommand _removeCommand;
        public DelegateCommand RemoveCommand {
            get {
                return _removeCommand ?? (_removeCommand = new DelegateCommand(RemoveCommandExecuted, CheckRemoveCommandExecuted));
            }
        }

        private DelegateCommand _addCommand;
        public DelegateCommand AddCommand {
            get {
                return _addCommand ?? (_addCommand = new DelegateCommand(AddCommandExecuted));
            }
        }

        private DelegateCommand _importCommand;
        public DelegateCommand ImportCommand {
            get {
                // Import can execute only while EnableImport is true.
                return _importCommand ?? (_importCommand = new DelegateCommand(ImportCommandExecuted, () => EnableImport));
            }
        }
        private DelegateCommand _startEditCommand;
        public DelegateCommand StartEditCommand {
            get {
                return _startEditCommand ?? (_startEditCommand = new DelegateCommand(StartEditCommandExecuted, CheckStartEditCommandExecuted));
            }
		}

		private bool _enableRename;
		/// <summary>
		/// Every set raises a change notification even when the value is unchanged, and the other
		/// Enable flags do the same.
		/// </summary>
		public bool EnableRename {
			get {
				return _enableRename;
			}
			set {
				_enableRename = value;
				RaisePropertyChanged(() => EnableRename);
			}
		}

        private bool _enableRemove;
        public bool EnableRemove
        {
            get
            {
                return _enableRemove;
            }
            set
            {
                _enableRemove = value;
                RaisePropertyChanged(() => EnableRemove);
            }
        }

        private bool _enableImport;
        public bool EnableImport {
            get {
                return _enableImport;
            }
            set {
                _enableImport = value;
                RaisePropertyChanged(() => EnableImport);
            }
        }

        private bool _enableDragDrop;
        public bool EnableDragDrop {
            get {
                return _enableDragDrop;
            }
            set {
                _enableDragDrop = value;
                RaisePropertyChanged(() => EnableDragDrop);
            }
        }

        private bool _enableAdd;
        public bool EnableAdd {
            get {
                return _enableAdd;
            }
            set {
                _enableAdd = value;
                RaisePropertyChanged(() => EnableAdd);
            }
        }

		#endregion DELEGATECOMMAND

		#region PROPERTIES

		/// <summary>
		/// Notified from the SelectedFolder setter.
		/// </summary>
		public bool IsFolderSelected => SelectedFolder != null;

		/// <summary>
        /// Sets the currently selected folder and updates the Model
        /// </summary>
        /// <remarks>
        /// To set the currently selected folder from outside gain use 
        /// "SetSelectedFolder()"!
        /// </remarks>
        public FolderViewModel SelectedFolder {
			get {
				return _selectedFolder;
			}
			set {
				// Null and the current value are ignored, so the setter cannot clear the
				// selection.
				if (value == null) return;
				if (_selectedFolder == value) return;

                BusyMouseCursor.Show();

				// The model is updated first, because the field below is looked up from
				// Model.SelectedFolder.
				Model.SelectedFolder = value.FolderItem;

				// The field gets the tree's view model with the same id, not necessarily value
				// itself; if value is not in the current tree, the field becomes null.
				_selectedFolder = GetFolderViewModelOfCurrentlySelectedModelFolder();
				value.IsSelected = true;

                // Both commands check SelectedFolder in their can-execute tests, so they are
                // re-queried here.
                StartEditCommand.RaiseCanExecuteChanged();
                RemoveCommand.RaiseCanExecuteChanged();

                RaiseSelectedFolderChanged();
				RaisePropertyChanged(() => IsFolderSelected);
			}
		}

		/// <summary>
		/// Replaced as a whole by RefreshTreeFromModel rather than edited in place.
		/// </summary>
		public ObservableCollection<FolderViewModel> Folders {
			get;
			private set;
		}

		#endregion PROPERTIES

        #region IDisposable

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing) {
            // Calls after the first return at once.
            if (_disposed) return;

            // Root and child folder view models are unsubscribed here.
            if (disposing) {
                // dispose managed resources
                _folderTreeService.FolderTreeInvalidated -= OnTreeInvalidate;
                // Only view models still reachable from Folders are unsubscribed.
                foreach (var folder in GetFoldersFlattened) {
                    // this is necessary to avoid crash caused by unexpected events after closing connection
                    folder.ReloadSelectedFolder -= RefreshFolderEventHandler;
                    folder.RefreshTree -= RefreshTreeEventHandler;
                }
            }

            _disposed = true;
            base.Dispose(true);
        }
        #endregion IDisposable
    }
}
