using Solrato.Platform20.Common.AssayManagement.Business;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    /// <summary>
    /// This interface is used for callbacks which happen in response to an
    /// action of a folder item.
    /// </summary>
    public interface IFolderItemEditCallback
    {
        /// <summary>
        /// This callback is called, if the description of a folderitemviewmodel changes.
        /// </summary>
        /// <param name="folderItem">the folderitemviewmodel containing the description</param>
        /// <param name="newDescription">the new description</param>
        /// <returns>whether the description could be changed</returns>
        bool UpdateDescription(FolderItemViewModel folderItem, string newDescription);
    }
}
