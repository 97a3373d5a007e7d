namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    /// <summary>
    /// defines the interface for reloading the folder according to the selected item
    /// </summary>
    public interface ISearchCallback
    {
        /// <summary>
        /// show or hide the search result tab
        /// </summary>
        /// <param name="value">value <see langword="true"/> to show <see langword="false"/> otherwise.</param>
        void ShowSearchTab(bool value);

        /// <summary>
        /// remove the result folder from folder tree.
        /// </summary>
        void RemoveSearchResults();

        /// <summary>
        /// Gets a value indicating whether the software is the Service mode.
        /// </summary>
        bool IsServiceMode { get; }

        /// <summary>
        /// Adds search result from database to the search result folder
        /// </summary>
        void AddSearchResults();
    }
}
