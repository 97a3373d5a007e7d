/*
 * On a DataGrid, watches for keys that start an edit. If the selected area lies in a template row,
 * as judged by the IPasteWrapper, it cancels the edit, asks the wrapper to add a row, then selects
 * that row index's cell in the same display column and begins editing it. Edits being prepared in
 * template-row cells are also cancelled. Both paths get the selected area from
 * DataGridPasteBehaviour.DataGridTarget. Rows and cells whose containers are not yet generated are
 * scrolled into view and fetched again.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
    public class DataGridAutoAddBehaviour : Behavior<DataGrid>
    {
        public static readonly DependencyProperty PasteWrapperProperty =
            DependencyProperty.Register("PasteWrapper", typeof(IPasteWrapper), typeof(DataGridAutoAddBehaviour), new PropertyMetadata(null));

        public static readonly DependencyProperty DisabledProperty =
            DependencyProperty.Register("Disabled", typeof(bool), typeof(DataGridAutoAddBehaviour), new PropertyMetadata(false));

        public IPasteWrapper PasteWrapper
        {
            // When the property is unset or not an IPasteWrapper, each read returns a new
            // NullWrapper.
            get => GetValue(PasteWrapperProperty) as IPasteWrapper ?? new NullWrapper();
            set => SetValue(PasteWrapperProperty, value);
        }

        public bool Disabled
        {
            get => (bool)GetValue(DisabledProperty);
            set => SetValue(DisabledProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            if (AssociatedObject != null)
            {
                AssociatedObject.PreviewKeyDown += OnKeyDownChanged;
                AssociatedObject.PreparingCellForEdit += PrepareCellForEdit;
            }
        }

        /// <summary>
        /// Runs however the edit starts, and unlike the key handler it does not check Disabled.
        /// </summary>
        private void PrepareCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            if (dataGrid is null)
            {
                return;
            }

            var dataGridTarget = new DataGridPasteBehaviour.DataGridTarget(dataGrid);
            var selectedArea = dataGridTarget.SelectedArea();

            // X is later matched against DisplayIndex, so it is a display-order column position.
            var intRect = new Int32Rect(selectedArea.X, selectedArea.Y, selectedArea.Width, selectedArea.Height);
            var cancelEdit = PasteWrapper.IsInputInTemplateRowCell(intRect);
            if (cancelEdit)
            {
                dataGrid.CancelEdit();
            }
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.PreviewKeyDown -= OnKeyDownChanged;
                AssociatedObject.PreparingCellForEdit -= PrepareCellForEdit;
            }

            base.OnDetaching();
        }

        private void OnKeyDownChanged(object sender, KeyEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            if (dataGrid is null)
            {
                return;
            }

            // Hooked on PreviewKeyDown, so this runs before the grid handles the key itself.
            var isStartEditKey = TemplateColumnEditBehavior.IsStartEditKey(e);
            if (isStartEditKey && !Disabled)
            {
                var dataGridTarget = new DataGridPasteBehaviour.DataGridTarget(dataGrid);
                var selectedArea = dataGridTarget.SelectedArea();

                var intRect = new Int32Rect(selectedArea.X, selectedArea.Y, selectedArea.Width, selectedArea.Height);
                if (PasteWrapper.IsInputInTemplateRowCell(intRect))
                {
                    dataGrid.CancelEdit();

                    // The row index is taken before AddNewRowAction changes the items. Editing
                    // then resumes at the same index, for example a template row at index 5 means
                    // row 5 is fetched afterwards.
                    var rowIndex = dataGrid.Items.IndexOf(AssociatedObject.CurrentCell.Item);

                    PasteWrapper.AddNewRowAction(intRect);

                    dataGrid.SelectedCells.Clear();
                    // Maps the display position to a Columns index. With reordered columns,
                    // display 0 may be Columns[2]. If no column matches, IndexOf(null) gives -1
                    // and GetCell returns null.
                    var cell = GetCell(rowIndex,
                        dataGrid.Columns.IndexOf(dataGrid.Columns.FirstOrDefault(c => c.DisplayIndex == selectedArea.X)));
                    if (cell != null)
                    {
                        var cellInfo = new DataGridCellInfo(cell);
                        dataGrid.SelectedCells.Add(cellInfo);
                        cell.Focus();
                        Keyboard.Focus(cell);
                        dataGrid.BeginEdit();
                    }
                }
            }
        }

        private DataGridCell GetCell(int row, int column)
        {
            var rowContainer = GetRow(row);

            if (rowContainer != null)
            {
                // Rejects column indexes outside the grid's columns.
                if (column < 0 || AssociatedObject.Columns.Count <= column)
                {
                    return null;
                }

                var presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);

                // The container is null while virtualized, so the cell is scrolled into view and
                // fetched once more.
                var cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                if (cell == null)
                {
                    AssociatedObject.ScrollIntoView(rowContainer.Item, AssociatedObject.Columns[column]);
                    cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                }

                return cell;
            }

            return null;
        }

        private DataGridRow GetRow(int index)
        {
            if (index < 0 || AssociatedObject.Items.Count <= index)
            {
                return null;
            }

            var row = (DataGridRow)AssociatedObject.ItemContainerGenerator.ContainerFromIndex(index);

            if (row is null)
            {
                AssociatedObject.ScrollIntoView(AssociatedObject.Items[index]);
                row = (DataGridRow)AssociatedObject.ItemContainerGenerator.ContainerFromIndex(index);
            }

            return row;
        }

        /// <summary>
        /// Depth-first search in child order. Returns the first T found, or null.
        /// </summary>
        private static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = null;

            var numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < numVisuals; i++)
            {
                var v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child is null)
                {
                    child = GetVisualChild<T>(v);
                }

                if (child != null)
                {
                    break;
                }
            }

            return child;
        }
    }
}
