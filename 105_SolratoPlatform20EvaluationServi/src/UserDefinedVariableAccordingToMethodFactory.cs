/*
 * Collects the user-defined variable column entity of each shown column, skipping columns that
 * have none. It then passes these, with the injection edit entities, to the variable edit applier,
 * which creates empty user-defined variables from them.
 */
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;

namespace Solrato.Platform20.Evaluation.Services
{
    internal static class UserDefinedVariableAccordingToMethodFactory
    {
        public static void CreateUserDefinedVariablesAccordingToMethod(System.Collections.Generic.IReadOnlyCollection<ColumnDescriptionEntity> shownColumns, VariableEditApplier variableEditApplier, System.Collections.Generic.List<InjectionEditEntity> injectionEditEntities)
        {
            // Null shown columns mean the applier is never called and no variables are created; an
            // empty collection still calls it, with an empty list.
            if (shownColumns == null)
            {
                return;
            }

            var userDefinedVariableColumns = shownColumns.Select(c => c.UserDefinedVariableColumnEntity).Where(u => u != null).ToList();

            variableEditApplier.CreateEmptyUserDefinedVariables(userDefinedVariableColumns, injectionEditEntities);
        }
    }
}
