/*
 * Base of all column choices. A plain choice has no children, signalled by a null Items, and adds
 * no columns; groups and concrete choices override both members.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table
{
    public class TableColumnChoice : ColumnChoice
    {
        public virtual ObservableCollection<TableColumnChoice> Items
        {
            get { return null; }
        }

        public TableColumnChoice(string name): base(name)
        {
        }

        public virtual IEnumerable<CurvePointSourceTableColumnViewModel> CreateColumnsToAdd(IList<CurvePointSourceTableColumnViewModel> targetRoots)
        {
            return Enumerable.Empty<CurvePointSourceTableColumnViewModel>();
        }
    }
}
