/*
 * Provides small bindable wrappers around report-tool selection state: column checkboxes, image
 * selection, a column-count choice and a row-selection grid column. Most of them share a
 * ConnectedProperties instance. Each setter writes to the underlying tables or item and then calls
 * TriggerUpdate on it. SelectableImageViewModel registers an update action on that instance. As a
 * result, its Selected notification is raised whenever any participant triggers an update,
 * including changes made elsewhere.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Media;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    public class SelectableColumnViewModel : PropertyChangedNotifier
    {
        private readonly List<ReportToolTable> _tables;
        private readonly int _columnIndex;
        private readonly ConnectedProperties _columnSelection;

        public SelectableColumnViewModel(
            IList<ReportToolTable> tables,
            int columnIndex,
            string name,
            ConnectedProperties columnSelection,
            bool isLockable,
            bool isLocked)
        {
            // The table list is copied, so adding or removing tables in the caller's list later
            // does not change which tables this column controls.
            _tables = tables.ToList();
            _columnIndex = columnIndex;
            Name = name;
            IsLockable = isLockable;
            IsLocked = isLocked;
            _columnSelection = columnSelection;
        }

        public bool IsLockable { get; }
        public bool IsLocked { get; }

        public string Name { get; }
        public bool Selected
        {
            // At least one table is required. The first table stands for all of them because the
            // setter always writes the same column to every table.
            get => _tables[0].IsColumnSelected(_columnIndex);
            set
            {
                _tables.ForEach(t => t.SelectColumn(_columnIndex, value));
                RaisePropertyChanged(() => Selected);
                // Other wrappers that share this ConnectedProperties are notified only after every
                // table has been updated.
                _columnSelection.TriggerUpdate();
            }
        }
    }

    public class SelectableImageViewModel : PropertyChangedNotifier, ISelectable
    {
        private readonly ISelectableItem _item;
        private readonly ConnectedProperties _parentSelection;

        public SelectableImageViewModel(
            ISelectableItem item,
            ImageSource image,
            ConnectedProperties parentSelection,
            bool isLockable,
            bool isLocked)
        {
            _item = item;
            Image = image;
            IsLockable = isLockable;
            IsLocked = isLocked;
            _parentSelection = parentSelection;
            // Any TriggerUpdate on the shared instance re-raises Selected here, so the checkbox
            // follows selection changes made by other wrappers.
            parentSelection.RegisterUpdateAction(() => RaisePropertyChanged(() => Selected));
        }

        public ImageSource Image { get; }

        public bool Selected
        {
            // A partly selected item reads as false. Only SelectionState.All reads as true.
            get => _item.CurrentSelectionState() == SelectionState.All;
            set
            {
                if (value)
                {
                    _item.SelectAll();
                }
                else
                {
                    _item.DeselectAll();
                }
                // This triggers the action registered in the constructor, so this wrapper's own
                // Selected notification is raised through the shared instance rather than
                // directly.
                _parentSelection.TriggerUpdate();
            }
        }

        public bool IsLockable { get; }

        public bool IsLocked { get; }
    }

    public class SelectColumnCountViewModel : PropertyChangedNotifier
    {
        private readonly ReportToolSettingItem _item;
        private readonly ConnectedProperties _parentSelection;

        public SelectColumnCountViewModel(ReportToolSettingItem item, ConnectedProperties parentSelection, bool isLockable, bool isLocked)
        {
            // Detailed thumbnail items offer 1 to 4 columns, and all other items offer 1 to 6.
            Options = !item.IsDetailedThumbnailItem ? new List<int> {1, 2, 3, 4, 5, 6} : new List<int> {1, 2, 3, 4};
            IsLockable = isLockable;
            IsLocked = isLocked;
            _item = item;
            _parentSelection = parentSelection;
        }

        public bool IsLockable { get; }
        public bool IsLocked { get; }
        public int SelectedColumnCount
        {
            get => _item.ColumnCount;
            set
            {
                // The value is written straight to the item, and then dependents are notified
                // through the shared instance.
                _item.ColumnCount = value;
                RaisePropertyChanged(() => SelectedColumnCount);
                _parentSelection.TriggerUpdate();
            }
        }

        public List<int> Options { get; }
    }

    public class SelectionColumnViewModel : PropertyChangedNotifier, ICellMappingColumn
    {
        private readonly ConnectedProperties _parentSelection;

        public SelectionColumnViewModel(ConnectedProperties parentSelection)
        {
            _parentSelection = parentSelection;
        }

        /// <summary>
        /// The heading texts are empty and the column is always visible.
        /// </summary>
        public string MajorHeadingText => "";
        public string MinorHeadingTExt => "";
        public bool Visible => true;

        /// <summary>
        /// Each row gets a new cell that shares this column's ConnectedProperties, so row
        /// selections take part in the same update chain.
        /// </summary>
        IDynamicDataGridCellViewModel ICellMappingColumn.ValueFor(ReportToolSettingTableRowViewModel row)
        {
            return new RowSelectionDataGidCellViewModel(row, _parentSelection);
        }
    }
}
