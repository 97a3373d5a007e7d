namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models
{
    /// <summary>
    /// Notifies the owner when a grouping becomes included or excluded.
    /// </summary>
    public interface IGroupingModelCallback
    {
        /// <summary>
        /// Called when included status of grouping is changed.
        /// </summary>
        void IncludedChanged();
    }
}
