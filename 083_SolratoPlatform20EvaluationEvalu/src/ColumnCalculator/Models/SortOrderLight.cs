/*
 * One sort key: a point source, the comparer to order by, and an inverted flag.
 * SequentialDataGridSorterLight reads only Comparer.
 */
using System.Collections;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models
{
    public class SortOrderLight
    {
        public bool Inverted
        {
            get;
            set;
        }

        public ICurvePointSource Source
        {
            get;
            set;
        }

        public IComparer Comparer
        {
            get;
            set;
        }
    }
}
