/*
 * Template for a user-defined variable source with a name, a numeric flag, and an injection type
 * and index that the mapper requires to be non-null.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template
{
    public class UserDefinedVariableSourceTemplateModel : CurveSourceTemplateModel
    {
        public InjectionTypeAndIndexTemplateModel InjectionTypeAndIndex { get; set; }
        public string Name { get; set; }
        public bool IsNumeric { get; set; }
    }
}
