/*
 * Orders calculator rows by their curves, handing each pair to a curve source comparer built from
 * the given point source.
 */
using System.Collections;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models
{
    public class ColumnCalculationRowComparer : IComparer
    {
        public CurveSourceComparer SourceComparer
        {
            get;
            private set;
        }

        public ColumnCalculationRowComparer(ICurvePointSource source)
        {
            SourceComparer = new CurveSourceComparer(source);
        }

        public int Compare(object x, object y)
        {
            // Objects that are not rows throw InvalidCastException. A null row passes a null curve
            // on to the source comparer.
            var rowA = (IColumnCalculatorRow) x;
            var rowB = (IColumnCalculatorRow) y;
            
            return SourceComparer.Compare(rowA?.Curve, rowB?.Curve);
        }
    }
}
