/*
 * Builds one named group for a column chooser by wrapping each given column in a
 * ColumnChoiceViewModel at construction. The list is built once, and ToString returns the group
 * name for display.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels
{
    public class ColumnsGroupSourceViewModel : PropertyChangedNotifier
    {
        private readonly string _groupName;
        public List<ColumnChoiceViewModel> Items { get; }
        
        public ColumnsGroupSourceViewModel(string groupName, IEnumerable<IDynamicColumnViewModel> columns)
        {
            _groupName = groupName;
            Items = columns.Select(c => new ColumnChoiceViewModel(c)).ToList();
        }
        public override string ToString() => _groupName;
    }
}
