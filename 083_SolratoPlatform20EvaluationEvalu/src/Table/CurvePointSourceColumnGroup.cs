/*
 * Groups column choices under one name. Asking the group for columns gathers each child's columns
 * in order, recursing through any nested groups.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table
{
    public class CurvePointSourceColumnGroup : TableColumnChoice
    {
        public override ObservableCollection<TableColumnChoice> Items { get; }

        public CurvePointSourceColumnGroup(string name) : this(name, new ObservableCollection<TableColumnChoice>())
        {
        }

        public CurvePointSourceColumnGroup(string name, IEnumerable<TableColumnChoice> columns) : base(name)
        {
            Items = new ObservableCollection<TableColumnChoice>(columns);
        }

        /// <summary>
        /// SelectMany is lazy: the children are asked only when the result is enumerated, and they
        /// are asked again on every enumeration.
        /// </summary>
        public override IEnumerable<CurvePointSourceTableColumnViewModel> CreateColumnsToAdd(IList<CurvePointSourceTableColumnViewModel> targetRoots)
        {
            return Items.SelectMany(item => item.CreateColumnsToAdd(targetRoots));
        }
    }
}
