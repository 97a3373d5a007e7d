/*
 * Drives the drag-and-drop layout editor over a fixed set of dashboard elements. The constructor
 * builds a square of cells with one row and one column per element, so three elements give three
 * rows of three cells and any element can be placed anywhere. InitializeLayout empties every cell
 * and places each element at its applied row and column. The reset command does the same using the
 * default indices and sets IsResetToDefaults.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.DragAndDrop;

namespace Solrato.Platform20.Common.Resources.Components.DashboardView
{
    /// <summary>
    /// This contains the mechanism which is used for drag and drop of elements.
    /// </summary>
    public class DashboardLayoutManagerViewModel : PropertyChangedNotifier, IElementDragOverViewModel
    {
        private readonly ObservableCollection<DashboardElementViewModel> _dashboardElements;

        public List<DashboardLayoutManagerRowViewModel> Rows { get; set; }

        public ICommand ResetDefaultLayout { get; }
        public bool IsResetToDefaults { get; set; }
        


        public DashboardLayoutManagerViewModel(ObservableCollection<DashboardElementViewModel> dashboardElements)
        {
            _dashboardElements = dashboardElements;
            var rows = new List<DashboardLayoutManagerRowViewModel>();

            // Sized from the element count at construction; elements added to the collection later
            // get no extra cells.
            for (var rowIndex = 0; rowIndex < _dashboardElements.Count; rowIndex++)
            {
                var elements = new List<DashboardLayoutManagerElementViewModel>();
                for (var colIndex = 0; colIndex < _dashboardElements.Count; colIndex++)
                {
                    elements.Add(new DashboardLayoutManagerElementViewModel(rowIndex, colIndex));
                }
                rows.Add(new DashboardLayoutManagerRowViewModel(elements));
            }

            Rows = rows;
            ResetDefaultLayout = new DelegateCommand(ResetLayout);
        }

        /// <summary>
        /// An element whose default index is not below the element count throws from the list
        /// indexer; when two elements share a default cell, the later one ends up in it.
        /// </summary>
        private void ResetLayout()
        {
            // Set to true here and to false by InitializeLayout, so it tells which of the two
            // placements ran last.
            IsResetToDefaults = true;
            ResetLayoutRows();
            foreach (var element in _dashboardElements)
            {
                Rows[element.DefaultRowIndex].Elements[element.DefaultColumnIndex].Content = element;
            }
        }

        public void InitializeLayout()
        {
            IsResetToDefaults = false;
            ResetLayoutRows();
            foreach (var element in _dashboardElements)
            {
                Rows[element.RowIndex].Elements[element.ColumnIndex].Content = element;
            }
        }

        private void ResetLayoutRows()
        {
            foreach (var row in Rows)
            {
                row.Reset();
            }
        }

        public void DragEnter(object dragViewModel)
        {
            return;
        }

        public void DragLeave(object dragViewModel)
        {
            return;
        }
    }
}
