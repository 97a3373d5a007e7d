/*
 * Template for an injection variable source. Inject gives an injection type and index, and
 * InjectVariable is an InjectVariableType. The mapper expects Inject to be non-null.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template
{
    public class InjectVariableSourceTemplateModel : CurveSourceTemplateModel
    {
        public InjectionTypeAndIndexTemplateModel Inject { get; set; }
        public InjectVariableType InjectVariable { get; set; }
    }
}
