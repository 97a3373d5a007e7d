/*
 * Reports whether the evaluation is new and has not yet been saved.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public interface IEvaluationSaveStatusProvider
    {
        bool IsNewUnsavedEvaluation();
    }
}
