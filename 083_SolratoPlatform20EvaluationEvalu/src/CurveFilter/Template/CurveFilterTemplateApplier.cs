/*
 * Public entry point for applying a curve filter template to an evaluation's filter model. Each
 * template section is matched against all of the evaluation's sections. An unmatched section is
 * logged as FilterNotAvailable and skipped, and a matched one is passed to the section applier,
 * which in turn applies its items. Evaluation sections that no template section matches are left
 * untouched.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template
{
    public static class CurveFilterTemplateApplier
    {
        public static void Apply(CurveFilterTemplateModel templateModel, CurveFilterModel evaluationModel, IEvaluationTemplateLogger logger)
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

            foreach (var templateModelId in templateModel.FilterSections)
            {
                // Looks up the counterpart among AllCurveFilterSections. A null result means the
                // evaluation has no matching section.
                var evaluationModelId = CurveFilterTemplateTypes.FirstOrDefault(evaluationModel.AllCurveFilterSections, templateModelId);
                if (evaluationModelId == null)
                {
                    var typeName = CurveFilterTemplateTypes.DisplayName(templateModelId);
                    logger.Add(EvaluationTemplateMessageType.FilterNotAvailable, new[] { typeName });
                    // Skipping the section lets the remaining sections still be applied after one
                    // fails to match.
                    continue;
                }

                CurveFilterSectionTemplateApplier.Apply(templateModelId, evaluationModelId, logger);
            }
        }
    }
}
