/*
 * Wraps a dynamic column for display in a chooser list, showing the column's Name through
 * ToString. Items starts empty.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels
{
    public class ColumnChoiceViewModel : PropertyChangedNotifier
    {
        public IDynamicColumnViewModel Column { get; }
        public List<object> Items { get; } = new List<object>();

        public ColumnChoiceViewModel(IDynamicColumnViewModel column)
        {
            Column = column;
        }

        public override string ToString() => Column.Name;
    }
}
