namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    /// <summary>
    /// Context menu actions of the file import/export/remove view
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// open the export window
        /// </summary>
        Export,

        /// <summary>
        /// open the remove window
        /// </summary>
        Remove,

        /// <summary>
        /// open the preview window
        /// </summary>
        Preview,

        /// <summary>
        /// display the old revisions of the selected item
        /// </summary>
        ViewVersions,

        /// <summary>
        /// default is preview
        /// </summary>
        Default
    }
}
