/*
 * Contract the evaluation method creator uses to ask for a storage location and to store the
 * prepared template model.
 */
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template;
namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.EvaluationMethodCreation
{
    public interface IEvaluationMethodSaveManager
    {
        bool RequestEvaluationTemplateLocation();

        void SaveEvaluationMethod(EvaluationTemplateModel evaluationTemplateModel);
    }
}
