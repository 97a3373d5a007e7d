/*
 * Template counterpart of EpitopeBinningCurveSubtractionEntity; BlankInjection may be null, and
 * the applier treats null as nothing to apply.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models.Template;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveSubtraction.Template
{
    public class EpitopeBinningCurveSubtractionTemplateModel
    {
        public CurveSubtractionTemplateModel CurveSubtraction { get; set; }
        public BlankInjectionTemplateModel BlankInjection { get; set; }
    }
}
