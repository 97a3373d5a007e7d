/*
 * Exposes a single EvaluationItemViewModel to consumers through one read-only property.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public interface IEvaluationItemViewModelProvider
    {
        EvaluationItemViewModel EvaluationItemViewModel { get; }
    }
}
