/*
 * Mirrors a DataGrid's cell selection into the bindable SelectedRows as a list holding the item of
 * each selected cell. Any change in the value of ClearCellSelection clears the grid's cell
 * selection, and the value itself is ignored. During that clear, a flag stops the selection
 * handler, so SelectedRows keeps its previous list.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
    public class DataGridCellSelectionBehavior : Behavior<DataGrid>
    {
        public static readonly DependencyProperty SelectedRowsProperty =
            DependencyProperty.Register(nameof(SelectedRows), typeof(object), typeof(DataGridCellSelectionBehavior), new PropertyMetadata(null));

        public static readonly DependencyProperty ClearCellSelectionProperty =
            DependencyProperty.Register(nameof(ClearCellSelection), typeof(object), typeof(DataGridCellSelectionBehavior),
                new PropertyMetadata(null, OnClearRowsChanged));

        /// <summary>
        /// True only while ClearSelectedDataGridCells runs.
        /// </summary>
        private bool _clearingCellSelection;

        public object SelectedRows
        {
            get => GetValue(SelectedRowsProperty);
            set => SetValue(SelectedRowsProperty, value);
        }

        public object ClearCellSelection
        {
            get => GetValue(ClearCellSelectionProperty);
            set => SetValue(ClearCellSelectionProperty, value);
        }

        internal void ClearSelectedDataGridCells()
        {
            var dataGrid = AssociatedObject;
            if (dataGrid is null)
            {
                return;
            }

            // The finally block resets the flag even if clearing throws. A flag left set would
            // stop every later SelectedRows update.
            try
            {
                _clearingCellSelection = true;
                dataGrid.SelectedCells.Clear();
            }
            finally
            {
                _clearingCellSelection = false;
            }
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            if (AssociatedObject != null)
            {
                AssociatedObject.SelectedCellsChanged += OnSelectedCellsChanged;
            }
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.SelectedCellsChanged -= OnSelectedCellsChanged;
            }

            base.OnDetaching();
        }

        private void OnSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            if (_clearingCellSelection)
            {
                return;
            }

            var dataGrid = sender as DataGrid;
            if (dataGrid is null)
            {
                return;
            }

            SelectedRows = FindSelectedRows(dataGrid);
        }

        private static object FindSelectedRows(DataGrid dataGrid)
        {
            // There is one entry per selected cell, so items repeat. Cells (r1,c1), (r1,c2) and
            // (r2,c1) give [r1, r1, r2]. A new list is built each time, so the binding always sees
            // a new reference.
            return dataGrid.SelectedCells.Select(cell => cell.Item).ToList();
        }

        /// <summary>
        /// Dependency property callbacks fire only on a value change, so setting the same value
        /// again does not clear anything.
        /// </summary>
        private static void OnClearRowsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var dataGridCellSelectionBehavior = obj as DataGridCellSelectionBehavior;
            if (dataGridCellSelectionBehavior is null)
            {
                return;
            }

            dataGridCellSelectionBehavior.ClearSelectedDataGridCells();
        }
    }
}
