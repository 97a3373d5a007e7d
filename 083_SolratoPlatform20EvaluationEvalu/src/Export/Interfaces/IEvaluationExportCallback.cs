/*
 * Lets export code ask its owner to refresh the export model.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Export.Interfaces
{
    public interface IEvaluationExportCallback
    {
        void UpdateExportModel();
    }
}
