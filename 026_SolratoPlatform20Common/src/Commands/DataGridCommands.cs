/*
 * Defines an attached ICommand property for a WPF DataGrid and runs that command, with the grid as
 * its parameter, when the grid is double-clicked while an item is selected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Solrato.Platform20.Common.Commands
{
	public static class DataGridCommands
	{
		public static readonly DependencyProperty DataGridDoubleClickProperty = DependencyProperty.RegisterAttached("DataGridDoubleClickCommand", typeof(ICommand), typeof(DataGridCommands), new PropertyMetadata(AttachOrRemoveDataGridDoubleClickEvent));

		public static ICommand GetDataGridDoubleClickCommand(DependencyObject obj)
		{
			if (obj == null)
				throw new ArgumentNullException(nameof(obj));

			return (ICommand)obj.GetValue(DataGridDoubleClickProperty);
		}

		public static void SetDataGridDoubleClickCommand(DependencyObject obj, ICommand value)
		{
			if (obj == null)
				throw new ArgumentNullException(nameof(obj));

			obj.SetValue(DataGridDoubleClickProperty, value);
		}

		public static void AttachOrRemoveDataGridDoubleClickEvent(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
            if (!(obj is DataGrid dataGrid))
				return;

			// The handler is hooked only when the value goes from null to a command and unhooked
			// when it returns to null; swapping one command for another keeps the existing hook,
			// and the current command is read at click time.
			if (args.OldValue == null && args.NewValue != null)
			{
				dataGrid.MouseDoubleClick += ExecuteDataGridDoubleClick;
			}
			else if (args.OldValue != null && args.NewValue == null)
			{
				dataGrid.MouseDoubleClick -= ExecuteDataGridDoubleClick;
			}
		}

		private static void ExecuteDataGridDoubleClick(object sender, MouseButtonEventArgs args)
		{
            // A click whose source element has a string DataContext is ignored, as is any click
            // while no item is selected.
            if (args.OriginalSource is FrameworkElement fe && fe.DataContext is string)
                return;

            var dataGrid = sender as DataGrid;
            if (dataGrid == null)
				return;

			if (dataGrid.SelectedItem == null)
                return;

			ICommand control = (ICommand)dataGrid.GetValue(DataGridDoubleClickProperty);

			// CanExecute and Execute both receive the DataGrid itself, not the selected item.
			if (control != null && control.CanExecute(dataGrid))
				control.Execute(dataGrid);
		}
	}
}
