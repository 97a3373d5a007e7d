namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels
{
    /// <summary>
    /// Used to callback from a child in CurveGroupingViewModel so it can respond to changed included status. 
    /// </summary>
    public interface IParentGroupingViewModel
    {
        /// <summary>
        /// Called by a child grouping after its included status changes.
        /// </summary>
        void GroupingIncludedChanged();
    }
}
