/*
 * Creates an EvaluationTemplateModelAndReportPoints result from a predefined evaluation method
 * file.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.PredefinedEvaluationMethod;
using Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.DataService;

namespace Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models.DataModels
{
    public interface IEvaluationTemplateModelFactory
    {
        EvaluationTemplateModelAndReportPoints CreateEvaluationTemplateModel(
            PredefinedEvaluationMethodFile predefinedEvaluationMethodFile);
    }
}
