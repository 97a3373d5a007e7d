/*
 * Creates preview grid rows for the interface, handing the three column strings to a new
 * PmePreviewDataGridRow.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;

namespace Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.ViewModels
{
    /// <inheritdoc />
    internal class PmePreviewDataGridRowFactory : IPreviewDataGridRowFactory
    {
        /// <inheritdoc />
        public IPreviewDataGridRow CreatPreviewDataGridRow(string column1, string column2, string column3)
        {
            // The new row joins the three columns into FullRow and starts with no compare result.
            return new PmePreviewDataGridRow(column1, column2, column3);
        }
    }
}
