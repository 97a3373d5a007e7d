/*
 * Gives access to the evaluation data edits model held by the implementer.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit
{
    public interface IDataEditsProvider
    {
        EvaluationDataEditsModel DataEdits { get; }
    }
}
