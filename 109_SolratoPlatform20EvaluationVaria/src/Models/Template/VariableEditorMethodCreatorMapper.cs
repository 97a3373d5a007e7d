/*
 * Clears the template model's shown columns when custom-defined columns are not in use; otherwise
 * leaves it as is.
 */
namespace Solrato.Platform20.Evaluation.VariableEditor.Models.Template
{
    public static class VariableEditorMethodCreatorMapper
    {
        public static void PrepareMethod(VariableEditorTemplateModel variableEditorModel, bool useCustomDefinedColumns)
        {
            if (useCustomDefinedColumns == false)
            {
                variableEditorModel.ShownColumns.Clear();
            }
        }
    }
}
