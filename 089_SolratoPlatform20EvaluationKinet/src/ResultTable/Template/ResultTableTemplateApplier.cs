/*
 * Copies a template's chosen columns and sort order onto a ResultTableModel; all three arguments
 * must be non-null.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable.Template
{
    internal static class ResultTableTemplateApplier
    {
        public static void Apply(ResultTableTemplateModel templateModel, ResultTableModel evaluationModel, IEvaluationTemplateLogger logger)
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

            evaluationModel.SetChosenColumns(templateModel.ChosenColumns);

            // AddSortOrder inserts at the front, so replaying the template in reverse leaves its
            // entries in template order: [A, B] adds B, then A, giving [A, B, ...] ahead of any
            // earlier entries still left.
            foreach (var sortOrder in templateModel.SortOrder.Reverse())
            {
                evaluationModel.AddSortOrder(sortOrder.Column, sortOrder.Descending);
            }
        }
    }
}
