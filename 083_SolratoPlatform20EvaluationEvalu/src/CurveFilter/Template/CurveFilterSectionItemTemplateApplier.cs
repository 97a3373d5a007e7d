/*
 * Copies the included flag from one template item onto the matching evaluation item. All three
 * arguments must be non-null and both keys must be equal, otherwise it throws. The section applier
 * calls it only for pairs it has already matched by key.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template
{
    internal static class CurveFilterSectionItemTemplateApplier
    {
        public static void Apply(CurveFilterSectionItemTemplateModel templateModel, CurveFilterSectionItemModel evaluationModel, IEvaluationTemplateLogger logger)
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

            // Equals is the same key equality that the section applier's dictionary lookup relies
            // on. A mismatch here means the caller paired the wrong items.
            if (!templateModel.Key.Equals(evaluationModel.Key))
            {
                throw new InvalidOperationException("Keys do not match.");
            }

            evaluationModel.IsIncluded = templateModel.IsIncluded;
        }
    }
}
