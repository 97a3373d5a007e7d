/*
 * Saves an evaluation method from a template model. The bool returned by the location request lets
 * callers decide whether to go on to SaveEvaluationMethod.
 */
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.Template;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationMethodCreation
{
    public interface IEvaluationMethodSaveManager
    {
        bool RequestEvaluationTemplateLocation();

        void SaveEvaluationMethod(EvaluationTemplateModel evaluationTemplateModel);
    }
}
