using Solrato.Platform20.Common.AssayManagement.Business;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    /// <summary>
    /// Used to inform the view that the pin state has changed.
    /// </summary>
    public interface IFolderItemDeselectCallback
    {
        /// <summary>
        /// This method is called, if the pin state of the folder item has changed.
        /// </summary>
        /// <param name="folderItem">the folder item which changed</param>
        void IsPinnedChanged(FolderItemViewModel folderItem);
    }
}
