using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;
using System.Windows.Media;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.Behaviors
{
    /// <summary>
    /// Lets a left click flip a row's selection instead of replacing the grid's selection, but only
    /// in toggle mode with full-row selection.
    /// </summary>
    public class ToggleRowSelectionBehavior : Behavior<DataGridRow>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewMouseDown += AssociatedObject_PreviewMouseDown;
        }

        private void AssociatedObject_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The grid and its view model are resolved on each click, so changes to the selection
            // mode take effect without reattaching.
            var grid = TryGetParentGrid();
            var dataContext = grid?.DataContext as IDynamicTableViewModel;

            // This custom behavior only runs when the table uses toggle selection on full rows.
            if (e.LeftButton == MouseButtonState.Pressed && grid != null && dataContext != null && dataContext.SelectionMode == TableSelectionMode.SelectionAsToggle && grid.SelectionUnit == DataGridSelectionUnit.FullRow)
            {
                // Toggle the row's selection
                AssociatedObject.IsSelected = !AssociatedObject.IsSelected;

                // Suppress further behavior processing within the same PreviewMouseDown event.  
                // Doing so removes DataGrid.RowSelection behavior for the current single row.  
                e.Handled = true;
            }
        }

        /// <summary>
        /// Walks up the visual tree to the nearest DataGrid; returns null if the row is not inside
        /// one, which makes the click fall back to default handling.
        /// </summary>
        private DataGrid TryGetParentGrid()
        {
            var parent = AssociatedObject as DependencyObject;
            var type = typeof(DataGrid);

            while (parent != null)
            {
                if (type.IsInstanceOfType(parent))
                    break;

                parent = VisualTreeHelper.GetParent(parent);
            }

            return parent as DataGrid;
        }
    }
}
