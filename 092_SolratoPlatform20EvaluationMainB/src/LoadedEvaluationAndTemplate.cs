/*
 * Pairs a loaded evaluation model with the template model it was loaded with, as returned together
 * by EvaluationFactory.LoadEvaluation.
 */
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template;
using Solrato.Platform20.Evaluation.HomeBusiness.Models;

namespace Solrato.Platform20.Evaluation.MainBusiness.Models {
    /// <summary>
    /// When no template entity is given, the template here is an EmptyEvaluationTemplateModel,
    /// never null.
    /// </summary>
    public class LoadedEvaluationAndTemplate {
        public EvaluationModel EvaluationModel { get; }
        public EvaluationTemplateModel EvaluationTemplateModel { get; }

        public LoadedEvaluationAndTemplate(EvaluationModel evaluationModel, EvaluationTemplateModel evaluationTemplateModel) {
            EvaluationModel = evaluationModel;
            EvaluationTemplateModel = evaluationTemplateModel;
        }
    }
}
