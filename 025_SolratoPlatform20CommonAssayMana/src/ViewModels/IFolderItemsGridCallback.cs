using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    /// <summary>
    /// This interface is called by the view model of the farm grid.
    /// </summary>
    public interface IFolderItemsGridCallback
    {
        /// <summary>
        /// Called if the user selects another item in the grid
        /// </summary>
        void SelectedItemChanged();

        /// <summary>
        /// Called by the view model after changing the value of the
        /// SelectedItemsInCurrentFolder property.
        /// </summary>
        void SelectedItemsInCurrentFolderChanged();

        /// <summary>
        /// Called by the view model if the user has renamed the selected item.
        /// </summary>
        void RenameSelectedItem(IBrowseDataItem item, string newName);

        /// <summary>
        /// Called by the view model if the user changes the sorting of a column.
        /// </summary>
        void SortOrderChanged();

        /// <summary>
        /// Called by the view model when the version history is closed.
        /// </summary>
        void CloseShowVersionHistory();

        /// <summary>
        /// Called to start an export that exports all of the items that are
        /// currently shown in the grid
        /// </summary>
        void BulkExportShownItems();

        /// <summary>
        /// Called to start an export that exports all of the items that are
        /// currently shown in the grid and also exports the folder structure
        /// </summary>
        void BulkExportShownItemsWithFolderStructure();
    }
}
