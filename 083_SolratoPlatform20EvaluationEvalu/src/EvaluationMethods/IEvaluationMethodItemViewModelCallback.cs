namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods
{
    /// <summary>
    /// Callback from the <see cref="EvaluationMethodItemViewModel"/>
    /// </summary>
    public interface IEvaluationMethodItemViewModelCallback
    {
        /// <summary>
        /// Called when ItemView is selected
        /// </summary>
        /// <param name="item">Selected item.</param>
        void ItemSelected(EvaluationMethodItemViewModel item);
    }
}
