/*
 * Plain settable holder for a template's injection type, index and named sub-injection, with no
 * checks or conversion.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template
{
    public class InjectionTypeAndIndexAndSubInjectionTemplateModel
    {
        public InjectionDataModelType InjectionType { get; set; }

        public int Index { get; set; }

        public NamedSubInjectionType NamedSubInjection { get; set; }
    }
}
