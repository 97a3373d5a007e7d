/*
 * Holds one dashboard element's saved state as a template: its identifier, its visibility, and its
 * row and column index.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard.Template
{
    public class DashboardElementGuiStateTemplateModel
    {
        public string Identifier { get; set; }
        public bool IsVisible { get; set; }
        public int RowIndex { get; set; }
        public int ColumnIndex { get; set; }
    }
}
