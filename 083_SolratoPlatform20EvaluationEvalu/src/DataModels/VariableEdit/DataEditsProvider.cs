/*
 * Exposes the data edits of an EvaluationData through IDataEditsProvider, reading them from it
 * again on each property access.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit
{
    public class DataEditsProvider : IDataEditsProvider
    {
        private readonly EvaluationData _evaluationData;

        public DataEditsProvider(EvaluationData evaluationData)
        {
            _evaluationData = evaluationData;
        }

        public EvaluationDataEditsModel DataEdits => _evaluationData.DataEdits;
    }
}
