/*
 * Applies an epitope-binning curve subtraction template in two stages: first the blank injection
 * part, if present, then the shared curve subtraction part. Both stages run every time, and the
 * result is true only when both succeed. A null template, evaluation model or logger throws
 * ArgumentNullException.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using System;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveSubtraction.Template
{
    public static class EpitopeBinningCurveSubtractionTemplateApplier
    {
        public static bool Apply(
            EpitopeBinningCurveSubtractionTemplateModel templateModel,
            EpitopeBinningCurveSubtractionModel evaluationModel,
            IEvaluationTemplateLogger logger)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException(nameof(templateModel));
            }
            if (evaluationModel == null)
            {
                throw new ArgumentNullException(nameof(evaluationModel));
            }
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            var blankInjections = evaluationModel.BlankInjectionSelection.BlankInjections;

            // A missing blank injection section counts as success, so a template without one
            // changes nothing at this stage.
            bool additionalTemplateApplied = templateModel.BlankInjection == null || BlankInjectionTemplateApplier.Apply(
                templateModel.BlankInjection, evaluationModel.BlankInjectionSelection, blankInjections, logger);

            // Blank definitions are refreshed after the blank selection may have changed and
            // before the shared template is applied.
            evaluationModel.CurveSubtractionModel.UpdateBlankDefinitions();
            bool curveSubtractionTemplateApplied = CurveSubtractionTemplateApplier.Apply(
                templateModel.CurveSubtraction, evaluationModel.CurveSubtractionModel, logger);

            return curveSubtractionTemplateApplied && additionalTemplateApplied;
        }
    }
}
