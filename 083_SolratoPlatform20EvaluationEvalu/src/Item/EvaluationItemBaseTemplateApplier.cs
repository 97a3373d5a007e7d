/*
 * Copies the active flag and name from a template model onto an evaluation item model, after
 * checking that none of the three arguments is null.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item
{
    public static class EvaluationItemBaseTemplateApplier
    {
        public static void Apply(EvaluationItemBaseTemplateModel templateModel, ItemModelBase evaluationModel, IEvaluationTemplateLogger logger)
        {
            if (templateModel == null) throw new ArgumentNullException(nameof(templateModel));
            if (evaluationModel == null) throw new ArgumentNullException(nameof(evaluationModel));
            if (logger == null) throw new ArgumentNullException(nameof(logger));

            // Only IsActive and Name are copied, so the target keeps its own Id.
            evaluationModel.IsActive = templateModel.IsActive;
            evaluationModel.Name = templateModel.Name;
        }
    }
}
