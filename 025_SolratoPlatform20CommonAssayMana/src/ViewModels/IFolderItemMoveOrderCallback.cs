using Solrato.Platform20.Common.AssayManagement.Business;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    /// <summary>
    /// This interface is called when user clicks "move up" or "move down" on a folder item.
    /// </summary>
    public interface IFolderItemMoveOrderCallback
    {
        /// <summary>
        /// The callback handler can check whether the specified folder item can be moved up. If
        /// the callback handler returns false, the "move up" UI command of the folder item is
        /// disabled.
        /// </summary>
        /// <param name="folderItem">The folder item to check.</param>
        /// <returns>True to enable the "move up" UI comman of the folder item, false to disable it.</returns>
        bool CanMoveUp(FolderItemViewModel folderItem);

        /// <summary>
        /// The callback handler can check whether the specified folder item can be moved down. If
        /// the callback handler returns false, the "move down" UI command of the folder item is
        /// disabled.
        /// </summary>
        /// <param name="folderItem">The folder item to check.</param>
        /// <returns>True to enable the "move down" UI comman of the folder item, false to disable it.</returns>
        bool CanMoveDown(FolderItemViewModel folderItem);

        /// <summary>
        /// The callback handler is called if the specified folder item should be moved up.
        /// </summary>
        /// <param name="folderItem">The folder item to move up.</param>
        void MoveUpRequested(FolderItemViewModel folderItem);

        /// <summary>
        /// The callback handler is called if the specified folder item should be moved down.
        /// </summary>
        /// <param name="folderItem">The folder item to move down.</param>
        void MoveDownRequested(FolderItemViewModel folderItem);
    }
}
