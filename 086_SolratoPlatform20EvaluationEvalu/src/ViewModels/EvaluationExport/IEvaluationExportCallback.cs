/*
 * A single callback that asks the owner to refresh the export model.
 */
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport
{
    internal interface IEvaluationExportCallback
    {
        void UpdateExportModel();
    }
}
