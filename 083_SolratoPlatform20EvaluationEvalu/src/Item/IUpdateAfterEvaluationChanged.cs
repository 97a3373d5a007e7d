/*
 * Lets a caller ask an implementer to refresh after the evaluation changed.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item
{
    public interface IUpdateAfterEvaluationChanged
    {
        void UpdateAfterEvaluationChanged();
    }
}
