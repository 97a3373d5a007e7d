using System;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    /// <summary>
    /// enum describing the possible types of list selection
    /// </summary>
    public enum RowSelectionMode
    {
        /// <summary>
        /// Select a single item only
        /// </summary>
        Single,
        /// <summary>
        /// Select multiple items
        /// </summary>
        Extended
            }
}
