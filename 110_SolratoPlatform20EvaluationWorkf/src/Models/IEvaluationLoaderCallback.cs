/*
 * Callback through which a loader hands over a newly loaded evaluation model or method preview
 * model; MainModel implements it by storing each one.
 */
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationMethodDialog;

namespace Solrato.Platform20.Evaluation.Workflow.Models
{
    public interface IEvaluationLoaderCallback
    {
        void EvaluationModelLoaded(EvaluationModel evaluationModel);
        void EvaluationMethodPreviewModelLoaded(EvaluationMethodPreviewModel evaluationMethodPreviewModel);
    }
}
