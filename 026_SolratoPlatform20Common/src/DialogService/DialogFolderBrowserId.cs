namespace Solrato.Platform20.Common.DialogService
{
    /// <summary>
    /// Identifies which folder browser is shown, so each one can keep its own last path.
    /// </summary>
    public enum DialogFolderBrowserId
    {
        SaveThumbnailImages,
        SaveFromPredefinedMethodsEditor,

        /// <summary>
        /// Other names callers use for the folders above.
        /// </summary>
        BackupFilePath = SaveThumbnailImages,
        SaveAllPredefinedMethods = SaveFromPredefinedMethodsEditor
    }
}
