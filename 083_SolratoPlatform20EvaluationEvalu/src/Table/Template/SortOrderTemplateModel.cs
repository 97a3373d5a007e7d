/*
 * One sort entry for a formula: a nested curve source and a flag for whether its order is
 * inverted.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template
{
    public class SortOrderTemplateModel
    {
        public bool Inverted { get; set; }
        public CurveSourceTemplateModel Source { get; set; }
    }
}
