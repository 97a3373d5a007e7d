/*
 * Template form of an injection alignment detail; all four values together form the key that
 * InjectionDetailTemplateApplier matches against the evaluation's details.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.Template
{
    public class InjectionDetailTemplateModel : AlignmentDetailTemplateModel
    {
        public InjectionDataModelType InjectType { get; set; }
        public InjectionEvent InjectionEvent { get; set; }
        public int InjectionIndex { get; set; }
        public int SubInjectionIndex { get; set; }
    }
}
