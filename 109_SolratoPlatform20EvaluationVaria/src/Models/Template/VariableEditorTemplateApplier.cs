/*
 * Copies the shown-column list from a template model onto a variable edit entity. Each of the
 * three arguments is checked first, and a null one throws ArgumentNullException.
 */
using System;

namespace Solrato.Platform20.Evaluation.VariableEditor.Models.Template
{
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

    public static class VariableEditorTemplateApplier
    {
        public static void Apply(VariableEditorTemplateModel templateModel, VariableEditEntity variableEditEntity, IEvaluationTemplateLogger logger)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException(nameof(templateModel));
            }
            if (variableEditEntity == null)
            {
                throw new ArgumentNullException(nameof(variableEditEntity));
            }
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            // A new list is built, so later adds or removes on the template's list do not reach
            // the entity. Only ShownColumns is applied and ChipSpotEdits on the entity is left as
            // it was. A null templateModel.ShownColumns makes the List constructor throw.
            variableEditEntity.ShownColumns = new System.Collections.Generic.List<ColumnDescriptionEntity>(templateModel.ShownColumns);
        }
    }
}
