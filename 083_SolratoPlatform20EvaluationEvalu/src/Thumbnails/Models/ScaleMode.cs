namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models
{
    /// <summary>
    /// Scaling modes for all thumbnail curves.
    /// </summary>
    public enum ScaleMode
    {
        /// <summary>
        /// Axis limits adjusted for individual curves.
        /// </summary>
        Individual,

        /// <summary>
        /// Same limits adjusted for a group of curves.
        /// </summary>
        Same,

        /// <summary>
        /// Manually specified axis limits for all curves.
        /// </summary>
        Manual
    }
}
