/*
 * Plain settable holder for a template's injection type and index, with no checks or conversion.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template
{
    public class InjectionTypeAndIndexTemplateModel
    {
        public InjectionDataModelType InjectionType { get; set; }

        public int Index { get; set; }
    }
}
