namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models
{
    /// <summary>
    /// Interface used to control if alignment settings is active.
    /// Filters out tooltip from alignment, etc.
    /// <see cref="InhibitionCurvesProvider"/> and tooltip assignment.
    /// </summary>
    public interface IAdjustedResponseCallback
    {
        /// <summary>
        /// When true, alignment-related parts such as tooltips are filtered out.
        /// </summary>
        bool IsAdjustedResponseActive { get; }
    }
}
