namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item
{
    /// <summary>
    /// Specifies the ability to receive IsActive change notifications.
    /// </summary>
    public interface IEvaluationToolActiveChangedCallback
    {
        /// <summary>
        /// Called with the tool whose IsActive value changed.
        /// </summary>
        void IsActiveChanged(EvaluationToolViewModelBase sender);
    }
}
