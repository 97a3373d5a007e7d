/*
 * Pairs a curve point source with an Inverted flag as a sort setting; it only holds the two values
 * and does no sorting itself.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table
{
    public class TableSort
    {
        public ICurvePointSource Source { get; }
        public bool Inverted { get; }

        public TableSort(ICurvePointSource source, bool inverted)
        {
            Source = source;
            Inverted = inverted;
        }
    }
}
