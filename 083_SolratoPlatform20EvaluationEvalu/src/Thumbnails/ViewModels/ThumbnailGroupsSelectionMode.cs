using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels
{
    /// <summary>
    /// Defines the selection mode of the thumbnail controls
    /// Single: Only one Thumbnail can be selected
    /// Multiple: Multiple Thumbnails can be selected.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Design",
        "CA1027:MarkEnumsWithFlags",
        Justification = "Doesn't fit right with this definition.")]
    public enum ThumbnailGroupsSelectionMode
    {
        /// <summary>
        /// Single allows one selected thumbnail, Multiple several.
        /// </summary>
        Single,

        Multiple
    }
}
