/*
 * Holds the template form of the selected blank injection, copied to and from BlankInjectionEntity
 * by BlankInjectionTemplateMapper.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveSubtraction.Template
{
    public class BlankInjectionTemplateModel
    {
        public InjectionTypeAndIndexAndSubInjectionTemplateModel SelectedBlankInjection { get; set; }
    }
}
