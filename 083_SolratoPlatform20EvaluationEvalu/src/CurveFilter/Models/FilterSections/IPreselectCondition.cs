/*
 * Reports whether a preselect condition holds, given whether several items exist.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public interface IPreselectCondition
    {
        bool IsConditionFulfilled(bool isMoreThanOneItem);
    }
}
