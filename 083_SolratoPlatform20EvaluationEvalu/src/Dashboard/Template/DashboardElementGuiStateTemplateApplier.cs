/*
 * Copies a dashboard element template's identifier, visibility, row index and column index onto an
 * evaluation's GUI state model, which writes them through to its entity.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard.Template
{
    using System;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

    public static class DashboardElementGuiStateTemplateApplier
    {
        public static void Apply(DashboardElementGuiStateTemplateModel templateModel, DashboardElementGuiStateModel evaluationModel, IEvaluationTemplateLogger logger)
        {
            // All three arguments are checked for null before any field is copied, so a failed
            // call leaves the evaluation model unchanged.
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

            evaluationModel.Identifier =  templateModel.Identifier;
            evaluationModel.IsVisible = templateModel.IsVisible;
            evaluationModel.RowIndex = templateModel.RowIndex;
            evaluationModel.ColumnIndex = templateModel.ColumnIndex;
        }
    }
}
