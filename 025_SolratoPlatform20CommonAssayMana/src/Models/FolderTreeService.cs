/*
 * Gives the folder tree view models one service object over an AssayManager, and most members
 * simply forward to it. CreateAndAddNewFolder builds the new folder entity here before handing it
 * to the manager's writer. The service also listens for the manager's context renewal: it reloads
 * the folder tree model from the database and then raises FolderTreeInvalidated, so listeners can
 * rebuild their views from the fresh model.
 */
#region

using System;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.DAL.Entity.Interfaces;
using Solrato.Platform20.DAL.Entity.Models;

#endregion

namespace Solrato.Platform20.Common.AssayManagement.Models {
    /// <summary> 
    /// Service connector for FolderTreeModels.
    /// </summary>
    public class FolderTreeService : IFolderTreeService {
        private readonly AssayManager _assayManager;

        public event Action FolderTreeInvalidated;

        public FolderTreeService(AssayManager assayManager) {
            _assayManager = assayManager;
            // Subscribing here ties a tree reload to every context renewal of the manager.
            _assayManager.OnContextRenew += OnContextRenew;
        }

        private void OnContextRenew()
        {
            // The model is refreshed before the event is raised, so handlers that rebuild from
            // FolderTreeModel read the new data.
            RefreshFolderTreeModelFromDatabase();
            FolderTreeInvalidated?.Invoke();
        }
        
        public void MoveFolderItemToFolder(Guid folderToMoveId, Guid toFolderId) {
            _assayManager.MoveFolderItemToFolder(folderToMoveId, toFolderId);
        }

        public void ResetAssayManagerService() {
            _assayManager.ResetAssayManagerService(true);
        }

        public FolderTreeModel FolderTreeModel {
            get {
                return _assayManager.FolderTreeModel;
            }
        }

        public IDialogService DialogService {
            get {
                return _assayManager.DialogService;
            }
        }

        public IProgressService ProgressService {
            get {
                return _assayManager.ProgressService;
            }
        }

        public SolratoSessionInfo SecurityHandler { get {
                return _assayManager.Session;
            } }

        public void RefreshFolderTreeModelFromDatabase() {
            _assayManager.RefreshFolderTreeModelFromDatabase();
        }

        public void MoveFolderItemToFolder(FolderItemViewModel dataToMove, Guid toFolderId) {
            // Moves the item's underlying browse data item, not the view model itself.
            _assayManager.MoveFolderItemToFolder(dataToMove.BrowseDataItem, toFolderId);
        }

        public bool IsInAddedStateService(IFolder viewModelFolderItem) {
            return _assayManager.IsInAddedStateService(viewModelFolderItem);
        }

        public void UndoChangesService() {
            _assayManager.UndoChangesService();
        }

        public void SaveDataService() {
            _assayManager.SaveDataService();
        }

        public bool DeleteFolder(IFolder viewModelFolderItem) {
            return _assayManager.DeleteFolder(viewModelFolderItem);
        }

        public IFolder CreateAndAddNewFolder(FolderViewModel parentFolder) {
            // A new folder starts with an empty name, sits under the parent's folder item and gets
            // a sequential Guid as its id.
            var folder = new Folder {
                Name = string.Empty,
                ParentFolder = parentFolder.FolderItem,
                FolderId = SequentialGuidGenerator.NewSequentialGuid()
            };
            // The folder is only handed to AddArtifactWriter here; it is returned so the caller
            // can show and edit it.
            _assayManager.AddArtifactWriter.Add(folder);
            return folder;
        }

    }
}
