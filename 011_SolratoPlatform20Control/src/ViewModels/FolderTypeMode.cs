namespace Solrato.Platform20.Control.ViewModels
{
    /// <summary>
    /// the type of folders in the FolderViewModel
    /// </summary>
    public enum FolderTypeMode
    {
        /// <summary>
        /// The folder views that FolderViewModel can show.
        /// </summary>
        Evaluation,
        Methods,
        Runs,
        SearchResults,
        PublishedProcedure,
        ManageProcedures
    }
}
