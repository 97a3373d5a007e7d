using System;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.DAL.Entity.Interfaces;

namespace Solrato.Platform20.Common.AssayManagement.Models
{
    /// <summary>
    /// This interface provides Data of the FolderTree
    /// </summary>
    public interface IFolderTreeService
    {
        /// <summary>
        /// Gets the FolderTree Model.
        /// </summary>
        FolderTreeModel FolderTreeModel { get; }

        /// <summary>
        /// Gets the dialog service.
        /// </summary>
        IDialogService DialogService { get; }

        /// <summary>
        /// Moves one FolderItem to a target-Folder.
        /// Informs this service that data has been modified.
        /// </summary>
        /// <param name="folderToMoveId">the FolderItem to move</param>
        /// <param name="toFolderId">the target-Folder</param>
        void MoveFolderItemToFolder(Guid folderToMoveId, Guid toFolderId);

        /// <summary>
        /// Moves one FolderItem to a target-Folder.
        /// Informs this service that data has been modified.
        /// </summary>
        /// <param name="dataToMove">the FolderItem to move</param>
        /// <param name="toFolderId">the target-Folder</param>
        void MoveFolderItemToFolder(FolderItemViewModel dataToMove, Guid toFolderId);

        /// <summary>
        /// Gets an IProgressService-instance from AM-Services
        /// </summary>
        IProgressService ProgressService { get; }

        /// <summary>
        /// Gets the security-handler
        /// </summary>
        SolratoSessionInfo SecurityHandler { get; }

        /// <summary>
        /// Responds whether an object is new and not yet saved in database.
        /// </summary>
        /// <param name="viewModelFolderItem">The IFolder object to be checked.</param>
        /// <returns>True if object is completely new, or false if not.</returns>
        bool IsInAddedStateService(IFolder viewModelFolderItem);

        /// <summary>
        /// Informs this service that recently done changes should be undone.
        /// </summary>
        void UndoChangesService();

        /// <summary>
        /// Informs this service that data have been saved to database.
        /// </summary>
        void SaveDataService();

        /// <summary>
        /// Deletes a Folder both from database and folderTreeModel.
        /// </summary>
        bool DeleteFolder(IFolder viewModelFolderItem);

        /// <summary>
        /// Creates a new IFolder, adds it to a ParentFolder
        /// and informs the application that data have been modified.
        /// </summary>
        /// <param name="parentFolder">the parent-folder for the new folder</param>
        /// <returns>the created folder</returns>
        IFolder CreateAndAddNewFolder(FolderViewModel parentFolder);

        /// <summary>
        /// Clears the service so the assay manager can start over; no contract beyond the name is
        /// given here.
        /// </summary>
        void ResetAssayManagerService();

        /// <summary>
        /// Informs Listeners to RootFoldersProperty that the FolderTree has been modified.
        /// </summary>
        event Action FolderTreeInvalidated;

        /// <summary>
        /// Refreshes the FolderTreeModel e.g. after FolderTree Import
        /// </summary>
        void RefreshFolderTreeModelFromDatabase();
    }
}
