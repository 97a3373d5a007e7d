using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Common.Resources.AttachedProperties;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Design",
        "CA1040:AvoidEmptyInterfaces",
        Justification = "View models as interfaces.")]
    public interface IDynamicTableViewModel
    {
        /// <summary>
        /// Displayed first row will be the first element, last display row will be last element.
        /// Ordering uses deterministic key-based ordering unless an explicit column sorter is
        /// active.
        /// </summary>
        ObservableCollection<IDynamicRowViewModel> Rows { get; }

        /// <summary>
        /// Columns in display order.
        /// </summary>
        ObservableCollection<IDynamicColumnViewModel> Columns { get; }

        /// <summary>
        /// Maps row and column to the cell value.
        /// </summary>
        DynamicDataGridMappedValueHandler RowColumnMapping { get; }

        /// <summary>
        /// Setter exists so the view can replace the whole selection collection.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "Required by view.")]
        ObservableCollection<object> SelectedTableItems { get; set; }

        /// <summary>
        /// When a sorter is active it overrides the default key-based row order.
        /// </summary>
        ICustomSorter TableColumnSorters { get; }

        List<IMenuItemViewModel> MenuItems { get; }

        /// <summary>
        /// If true, an updated selection will move the scroll position so that all currently
        /// selected items are in view if possible. If false, scroll position will not change as
        /// a result of an updated selection.
        /// Ignored if tableColumnSorters and RestoreHorizontalOffsetWhenIdle is true.
        /// </summary>
        bool IsScrollIntoViewOnSelection { get; }

        /// <summary>
        /// Whether header text wraps instead of being cut off.
        /// </summary>
        bool IsColumnHeaderTextWrapped { get; }

        /// <summary>
        /// NormalMultiSelect is the default mode.
        /// </summary>
        TableSelectionMode SelectionMode { get; }

        /// <summary>
        /// Also switches off scroll-into-view when a column sorter is set.
        /// </summary>
        bool RestoreHorizontalOffsetWhenIdle { get; }
    }
}
