/*
 * Same pair as TableSort, but keyed by a column model rather than a bare point source.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table
{
    public class TableSorting
    {
        public CurveSourceColumnModel Source { get; }
        public bool Inverted { get; }

        public TableSorting(CurveSourceColumnModel source, bool inverted)
        {
            Source = source;
            Inverted = inverted;
        }
    }
}
