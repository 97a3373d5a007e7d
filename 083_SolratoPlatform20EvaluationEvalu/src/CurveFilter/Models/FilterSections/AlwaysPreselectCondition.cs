/*
 * Preselect condition that reports fulfilled on every call, whatever isMoreThanOneItem says.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections {
    internal class AlwaysPreselectCondition : IPreselectCondition {
        public bool IsConditionFulfilled(bool isMoreThanOneItem) {
            return true;
        }
    }
}
