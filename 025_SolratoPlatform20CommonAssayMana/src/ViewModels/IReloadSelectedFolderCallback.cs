namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    /// <summary>
    /// defines the interface for reloading the selected folder
    /// </summary>
    public interface IReloadSelectedFolderCallback
    {
        /// <summary>
        /// Reloads the selected folder.
        /// </summary>
        void ExecuteReloadSelectedFolder();
    }
}
