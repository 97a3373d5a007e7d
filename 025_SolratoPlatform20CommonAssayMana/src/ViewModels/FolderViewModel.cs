/*
 * A node in the folder tree that wraps one IFolder, edits its name inline, and runs add, rename,
 * remove, import and refresh through the folder tree service. Selection and edit mode are linked:
 * entering edit mode selects the node, and losing selection ends edit mode. A new child starts in
 * edit mode. Renaming saves the change, or undoes it and rethrows if the save fails. Cancelling
 * drops a folder that was never saved, or restores the stored name. Commands are built lazily, and
 * their can-execute checks read command flags that are shared with every child created here.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.DAL.Entity.Interfaces;
#pragma warning disable 67

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
	[Export(typeof(FolderViewModel))]
	public class FolderViewModel : TreeViewItemViewModel<FolderViewModel>
	{
		private readonly IRefreshTreeCallback _refreshTreeCallback;
		private readonly IReloadSelectedFolderCallback _reloadSelectedFolderCallback;
		private readonly IFolderTreeCommandEnableFlags _commandFlags;
		private ICommand _addCommand;
		private DelegateCommand<object> _removeCommand;
		private ICommand _renameCommand;
		private ICommand _startEditCommand;
		private ICommand _cancelEditCommand;
		private ICommand _refreshTreeCommand;
		private ICommand _importCommand;
		private bool _isEditMode;
		private const string NewFolder = "New Folder";

		public IDialogService DialogService { get; set; }
		public IProgressService ProgressService { get; set; }

		public event EventHandler RefreshTree;
		public event EventHandler ReloadSelectedFolder;

		/// <summary>
		/// The dialog and progress services are copied from the tree service. The callbacks and
		/// flags are passed on unchanged to children created by AddCommandExecuted.
		/// </summary>
		internal FolderViewModel(
			IFolderTreeService folderTreeService,
			IFolder folderItem,
			TreeViewItemViewModel<FolderViewModel> parent,
			IRefreshTreeCallback refreshTreeCallback,
			IReloadSelectedFolderCallback reloadSelectedFolderCallback,
			IFolderTreeCommandEnableFlags commandFlags)
			: base(parent)
		{
			FolderTreeService = folderTreeService;
			FolderItem = folderItem;
			Id = folderItem.FolderId;
			DialogService = folderTreeService.DialogService;
			ProgressService = folderTreeService.ProgressService;
			_refreshTreeCallback = refreshTreeCallback;
			_reloadSelectedFolderCallback = reloadSelectedFolderCallback;
			_commandFlags = commandFlags;
		}

		public string Name
		{
			get => base.Name;

			set
			{
				// Blank or whitespace input leaves the name unchanged. Other input is trimmed, so
				// "  Data " becomes "Data".
				if (string.IsNullOrWhiteSpace(value))
				{
					return;
				}

				base.Name = value.Trim();
				RaisePropertyChanged(() => Name);
			}
		}

		public bool IsEditMode
		{
			get => _isEditMode;

			set
			{
				// This guard stops a loop with IsSelected: entering edit mode selects the node,
				// and deselecting ends edit mode.
				if (_isEditMode == value)
				{
					return;
				}

				_isEditMode = value;
				RaisePropertyChanged(() => IsEditMode);

				if (_isEditMode)
				{
					IsSelected = true;
				}
			}
		}

		/// <summary>
		/// A deselected node cannot stay in edit mode.
		/// </summary>
		public override bool IsSelected
		{
			get => base.IsSelected;
			set
			{
				if (base.IsSelected == value)
				{
					return;
				}

				base.IsSelected = value;

				if (!IsSelected)
				{
					IsEditMode = false;
				}
			}
		}

		public bool EnableImport => _commandFlags.EnableImport;

		public bool EnableRename => _commandFlags.EnableRename;

		public bool EnableRemove => _commandFlags.EnableRemove;

		public bool EnableAdd => _commandFlags.EnableAdd;

		/// <summary>
		/// Expansion state is stored on the IFolder model rather than on the view model.
		/// </summary>
		protected override bool IsExpandedBackingField
		{
			get => FolderItem.IsExpanded;
			set => FolderItem.IsExpanded = value;
		}

		// props

		internal IFolderTreeService FolderTreeService { get; set; }

		public IFolder FolderItem { get; private set; }

		// commands
		public ICommand AddCommand
		{
			// The command is created on first access and the same instance is returned afterwards.
			get { return _addCommand ?? (_addCommand = new DelegateCommand<object>(AddCommandExecuted, CheckAddCommandExecute)); }
		}

		public ICommand StartEditCommand
		{
			get { return _startEditCommand ?? (_startEditCommand = new DelegateCommand<object>(StartEditCommandExecuted, CheckStartEditCommandExecuted)); }
		}

		public ICommand CancelEditCommand
		{
			get { return _cancelEditCommand ?? (_cancelEditCommand = new DelegateCommand<object>(CancelEditCommandExecuted)); }
		}

		public ICommand RenameCommand
		{
			get { return _renameCommand ?? (_renameCommand = new DelegateCommand<object>(RenameCommandExecuted)); }
		}

		public DelegateCommand<object> RemoveCommand
		{
			get { return _removeCommand ?? (_removeCommand = new DelegateCommand<object>(RemoveCommandExecuted, CheckRemoveCommandExecuted)); }
		}

		public ICommand RefreshTreeCommand
		{
			get { return _refreshTreeCommand ?? (_refreshTreeCommand = new DelegateCommand<object>(RefreshTreeCommandExecuted)); }
		}

		public ICommand ImportCommand
		{
			get { return _importCommand ?? (_importCommand = new DelegateCommand(ImportCommandExecuted, () => EnableImport)); }
		}

		internal void ImportCommandExecuted()
		{
			// This node is the import target, and the database connection string comes from the
			// tree service's security handler.
			SerializeFileExportHandler.OpenExportFileAndImportData(
				this,
				DialogService,
				ProgressService,
				FolderTreeService.SecurityHandler.Database.ConnectionString);
		}

		public void AddCommandExecuted(object parameter)
		{
			var parentFolderItem = parameter as FolderViewModel;

			// Anything other than a FolderViewModel parameter throws ArgumentException.
			if (parentFolderItem == null) throw new ArgumentException(@"parent");

			parentFolderItem.IsExpanded = true;

			IFolder folderItem = FolderTreeService.CreateAndAddNewFolder(parentFolderItem);

			// The initializer sets IsEditMode before Name, so the new node is selected and editing
			// before it gets the default name.
			var item = new FolderViewModel(FolderTreeService, folderItem, parentFolderItem, _refreshTreeCallback, _reloadSelectedFolderCallback, _commandFlags) { IsEditMode = true, Name = NewFolder };

			// The child is added to this node's Children, and notifications are raised so the
			// header and the expansion state refresh.
			if (item.FolderItem != null)
			{
				Children.Add(item);
				RaisePropertyChanged(() => Name);
				RaisePropertyChanged(() => IsExpanded);
			}
		}

		public void RefreshTreeCommandExecuted(object parameter)
		{
			var folderItem = parameter as FolderViewModel;

			// A non-FolderViewModel parameter, including null, throws ArgumentNullException, as
			// does a node without a folder model.
			if (!(parameter is FolderViewModel))
			{
				throw new ArgumentNullException(@"parameter");
			}

			if (folderItem.FolderItem == null)
			{
				throw new ArgumentNullException(@"parameter");
			}

			RaiseRefreshTree(new EventArgs());
		}

		internal void StartEditCommandExecuted(object param)
		{
			var folderItem = param as FolderViewModel;

			if (folderItem != null)
			{
				folderItem.IsEditMode = true;
			}
		}

		internal bool CheckStartEditCommandExecuted(object arg)
		{
			// A root node, which has no Parent, cannot be renamed whatever the flags say.
			return Parent != null && _commandFlags.EnableRename;
		}

		private void CancelEditCommandExecuted(object param)
		{
			var folderItem = param as FolderViewModel;

			if (folderItem != null)
			{
				folderItem.IsEditMode = false;

				// A folder still in the added state has never been saved. Cancel removes it from
				// the view and from its parent folder, then undoes pending changes. A saved folder
				// gets its stored name back.
				if (FolderTreeService.IsInAddedStateService(folderItem.FolderItem))
				{
					Parent.Children.Remove(this);
					folderItem.FolderItem.ParentFolder.RemoveChildFolder(folderItem.FolderItem);
					FolderTreeService.UndoChangesService();
				}
				else
				{
					folderItem.Name = folderItem.FolderItem.Name;
				}
			}
		}

		private bool CheckAddCommandExecute(object arg)
		{
			return EnableAdd;
		}

		private void RenameCommandExecuted(object param)
		{
			// we have already been notified that 1) name was updated = two way bind and 2) endEdit. So this must be done since 2) can break 1).
			FolderItem.Name = Name;

			try
			{
				// The save happens first; the selected folder reloads only if the save succeeds.
				FolderTreeService.SaveDataService();
				_reloadSelectedFolderCallback.ExecuteReloadSelectedFolder();
			}
			catch (Exception)
			{
				// On failure, an unsaved new folder is dropped from the tree, pending changes are
				// undone, and the displayed name is reset before the exception is rethrown.
				if (FolderTreeService.IsInAddedStateService(FolderItem))
				{
					Parent.Children.Remove(this);
				}

				FolderTreeService.UndoChangesService();
				Name = FolderItem.Name;

				throw;
			}
			finally
			{
				// This runs on success and on failure. Edit mode always ends, and the parent
				// re-checks removal because that check depends on its children.
				IsEditMode = false;
				((FolderViewModel)Parent)?.RemoveCommand.RaiseCanExecuteChanged();
			}
		}

		internal void RemoveCommandExecuted(object param)
		{
			var folderItem = param as FolderViewModel;
			if (folderItem == null)
			{
				throw new ArgumentNullException(nameof(param));
			}

			if (folderItem.FolderItem == null)
			{
				throw new ArgumentNullException(nameof(param));
			}

			// When DeleteFolder returns false, the tree is left untouched.
			var result = FolderTreeService.DeleteFolder(folderItem.FolderItem);

			if (result == false)
			{
				return;
			}

			// After removal the parent may have no children left, so its remove command
			// re-evaluates; a tree refresh then propagates through the callback, if there is one.
			folderItem.Parent.Children.Remove(folderItem);
			((FolderViewModel)Parent)?.RemoveCommand.RaiseCanExecuteChanged();

			_refreshTreeCallback?.PropagateTreeRefresh();
		}

		internal bool CheckRemoveCommandExecuted(object arg)
		{
			// Only a non-root folder with no children can be removed, and only when the flag
			// allows it; a folder with one subfolder returns false.
			return Parent != null && !Children.Any() && EnableRemove;
		}

		private void RaiseRefreshTree(EventArgs e)
		{
			// Raised only by RefreshTreeCommandExecuted, after its argument checks pass.
			RefreshTree?.Invoke(this, e);
		}

		public void RaiseReloadSelectedFolder(EventArgs e)
		{
			ReloadSelectedFolder?.Invoke(this, e);
		}
	}
}
