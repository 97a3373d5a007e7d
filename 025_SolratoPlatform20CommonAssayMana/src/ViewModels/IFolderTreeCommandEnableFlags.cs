namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    /// <summary>
    /// This interface delivers the information about the enabled commands in the context menu.
    /// </summary>
    public interface IFolderTreeCommandEnableFlags
    {
        /// <summary>
        /// Gets a value indicating whether rename, respectively edit, should be enabled.
        /// </summary>
        bool EnableRename { get; }

        /// <summary>
        /// Gets a value indicating whether remove respectively delete should be enabled.
        /// </summary>
        bool EnableRemove { get; }

        /// <summary>
        /// Gets a value indicating whether import should be enabled.
        /// </summary>
        bool EnableImport { get; }

        /// <summary>
        /// Gets a value indicating whether add respectively new should be enabled.
        /// </summary>
        bool EnableAdd { get; }
    }
}
