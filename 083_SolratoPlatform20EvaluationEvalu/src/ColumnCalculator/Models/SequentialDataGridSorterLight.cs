/*
 * Compares two objects by trying each sort entry's comparer in list order and returning the first
 * non-zero answer.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models
{
    public class SequentialDataGridSorterLight : IComparer
    {
        public List<SortOrderLight> SortOrder
        {
            get;
            private set;
        }

        public SequentialDataGridSorterLight(List<SortOrderLight> sortOrder)
        {
            SortOrder = sortOrder;
        }

        /// <summary>
        /// Example: the first comparer returns 0 and the second -1, so the result is -1 and later
        /// comparers are not called. An empty list, or all ties, gives 0. Only Comparer is used;
        /// Inverted is not read here.
        /// </summary>
        public int Compare(object x, object y)
        {
            return SortOrder
                .Select(sortedColumn => sortedColumn.Comparer.Compare(x, y))
                .FirstOrDefault(compareValue => compareValue != 0);
        }
    }
}
