/*
 * Pairs an evaluation model with the template model it was loaded with, as
 * EvaluationFactory.LoadEvaluation returns them. Both are set once in the constructor and are
 * read-only afterwards.
 */
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.Template;

namespace Solrato.Platform20.Evaluation.Workflow.Models
{
    public class LoadedEvaluationAndTemplate
    {
        public EvaluationModel EvaluationModel { get; }
        public EvaluationTemplateModel EvaluationTemplateModel { get; }

        public LoadedEvaluationAndTemplate(EvaluationModel evaluationModel, EvaluationTemplateModel evaluationTemplateModel)
        {
            EvaluationModel = evaluationModel;
            EvaluationTemplateModel = evaluationTemplateModel;
        }
    }
}
