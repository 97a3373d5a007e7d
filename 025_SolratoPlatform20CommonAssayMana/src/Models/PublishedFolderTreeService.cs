/*
 * Exposes the published folder tree to folder tree views by forwarding IFolderTreeService calls to
 * a shared AssayManager, using its published-folder operations where they exist. The tree model,
 * dialog, progress and session members are read from the manager on every access, so they follow
 * whatever the manager currently holds. When the manager raises OnContextRenew, the tree is
 * reloaded from the database first and FolderTreeInvalidated is raised after, so listeners read
 * the new model.
 */
using System;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.DAL.Entity.Interfaces;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Common.SecurityManagement;

namespace Solrato.Platform20.Common.AssayManagement.Models
{
    public class PublishedFolderTreeService:IFolderTreeService
    {
        private readonly AssayManager _assayManager;

        public event Action FolderTreeInvalidated;

        public PublishedFolderTreeService(AssayManager assayManager)
        {
            _assayManager = assayManager;
            _assayManager.OnContextRenew += OnContextRenew;
        }

        private void OnContextRenew()
        {
            RefreshFolderTreeModelFromDatabase();
            FolderTreeInvalidated?.Invoke();
        }

        #region Move

        public void MoveFolderItemToFolder(Guid folderToMoveId, Guid toFolderId)
        {
            _assayManager.MovePublishedFolderItemToPublishedFolder(folderToMoveId, toFolderId);
        }

        #endregion

        public FolderTreeModel FolderTreeModel => _assayManager.PublishedFolderTreeModel;

        public IDialogService DialogService => _assayManager.DialogService;

        public IProgressService ProgressService => _assayManager.ProgressService;

        public SolratoSessionInfo SecurityHandler => _assayManager.Session;

        public void ResetAssayManagerService()
        {
            _assayManager.ResetAssayManagerService(true);
        }

        public void RefreshFolderTreeModelFromDatabase()
        {
            _assayManager.RefreshPublishedFolderTreeModelFromDatabase();
        }

        #region IFolderTreeManagement

        /// <summary>
        /// Unlike the Guid overload, this passes the view model's BrowseDataItem to the manager's
        /// general move method, not the published-folder one.
        /// </summary>
        public void MoveFolderItemToFolder(FolderItemViewModel dataToMove, Guid toFolderId)
        {
            _assayManager.MoveFolderItemToFolder(dataToMove.BrowseDataItem, toFolderId);
        }

        public bool IsInAddedStateService(IFolder viewModelFolderItem)
        {
            return _assayManager.IsInAddedStateService(viewModelFolderItem);
        }

        public void UndoChangesService()
        {
            _assayManager.UndoChangesService();
        }

        public void SaveDataService()
        {
            _assayManager.SaveDataService();
        }

        /// <summary>
        /// The bool comes straight from the manager's published-folder delete.
        /// </summary>
        public bool DeleteFolder(IFolder viewModelFolderItem)
        {
            return _assayManager.DeletePublishedFolder(viewModelFolderItem);
        }

        /// <summary>
        /// The new folder starts with an empty name and a sequential Guid, placed under the folder
        /// item of the given parent view model. It is handed to AddArtifactWriter and then returned
        /// to the caller.
        /// </summary>
        public IFolder CreateAndAddNewFolder(FolderViewModel parentFolder)
        {
            var newItem = new PublishedFolder
            {
                Name = string.Empty,
                ParentFolder = parentFolder.FolderItem,
                FolderId = SequentialGuidGenerator.NewSequentialGuid()
            };

            _assayManager.AddArtifactWriter.Add(newItem);

            return newItem;
        }
        #endregion
    }
}
