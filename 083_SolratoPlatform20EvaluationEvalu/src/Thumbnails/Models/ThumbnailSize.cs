namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models
{
    /// <summary>
    /// Types of thumbnails.
    /// </summary>
    public enum ThumbnailSize
    {
        /// <summary>
        /// Standard is the zero value and default.
        /// </summary>
        Standard,

        Small,

        Detailed
    }
}
