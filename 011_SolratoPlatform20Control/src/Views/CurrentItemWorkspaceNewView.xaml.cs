/*
 * Code-behind for a workspace view, exported for composition. Double-clicking the folder items
 * grid runs the view model's NewMethodCommand.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Input;
using Solrato.Platform20.Control.ViewModels;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.Views
{
    [Export]
    public partial class CurrentItemWorkspaceNewView : UserControl
    {
        public CurrentItemWorkspaceNewView()
        {
            InitializeComponent();
        }

        void FolderItemsDataGrid_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            if (dataGrid == null)
            {
                return;
            }

            // The double-click does nothing unless the grid has a valid current cell and the data
            // context is the expected view model.
            if (!dataGrid.CurrentCell.IsValid)
            {
                return;
            }

            var viewModel = DataContext as CurrentItemWorkspaceNewViewModel;
            if (viewModel == null)
            {
                return;
            }

            viewModel.NewMethodCommand.Execute(null);
        }
    }
}
