/*
 * Gives read access to the evaluation model currently held by the implementer.
 */
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models;

namespace Solrato.Platform20.Evaluation.Workflow.Models
{
    public interface IEvaluationModelProvider
    {
        EvaluationModel EvaluationModel { get; }
    }
}
