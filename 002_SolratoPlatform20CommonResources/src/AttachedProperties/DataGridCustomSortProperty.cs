/*
 * Lets a DataGrid's sorting be driven by an external ICustomSorter instead of the grid's built-in
 * sort. Setting CustomSort creates a private GridSortEventHandler, stored on the grid in a hidden
 * attached property, which intercepts header clicks and forwards them to the sorter. When the
 * sorter raises SortOrderChanged or the grid's columns change, the handler refreshes the column
 * arrows and installs the sorter as CustomSort on the grid's default ListCollectionView. Replacing
 * or clearing the sorter detaches the previous handler before a new one is created.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Solrato.Platform20.Common.Collections;

namespace Solrato.Platform20.Common.Resources.AttachedProperties
{
	public static class DataGridCustomSortProperty
	{
		public static readonly DependencyProperty CustomSortProperty = DependencyProperty.RegisterAttached(
			"CustomSort", typeof(ICustomSorter), typeof(DataGridCustomSortProperty), new UIPropertyMetadata(null, OnCustomSortChanged));

		/// <summary>
		/// Holds the live handler for each grid so a later change can find and detach it; it is
		/// private, so only OnCustomSortChanged sets or clears it.
		/// </summary>
		private static readonly DependencyProperty CustomSortEventHandlerProperty = DependencyProperty.RegisterAttached(
			"CustomSortEventHandler", typeof(GridSortEventHandler), typeof(DataGrid), new UIPropertyMetadata());

		public static ICustomSorter GetCustomSort(DependencyObject grid)
		{
			if (grid == null)
			{
				throw new ArgumentNullException("grid");
			}
			return (ICustomSorter)grid.GetValue(CustomSortProperty);
		}

		public static void SetCustomSort(DependencyObject obj, ICustomSorter value)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			obj.SetValue(CustomSortProperty, value);
		}

		private static void OnCustomSortChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			var grid = (DataGrid)sender;
			// The old handler is detached first; without this the grid would keep raising Sorting
			// into a handler for a sorter that is no longer set.
			var handler = (GridSortEventHandler)grid.GetValue(CustomSortEventHandlerProperty);
			if (handler != null)
			{
				handler.DeRegister();
				grid.ClearValue(CustomSortEventHandlerProperty);
			}
			var sorter = GetCustomSort(grid);
			if (sorter != null)
			{
				grid.SetValue(CustomSortEventHandlerProperty, new GridSortEventHandler(grid, sorter));
			}
		}

		private class GridSortEventHandler
		{
			private readonly DataGrid _grid;
			private readonly ICustomSorter _sorter;

			public GridSortEventHandler(DataGrid grid, ICustomSorter sorter)
			{
				_grid = grid;
				_sorter = sorter;
				// Sorting is a direct subscription, while the column collection and the sorter are
				// listened to through weak event managers, which hold no strong reference from
				// them to this handler.
				grid.Sorting += HandleSortEvent;
				CollectionChangedEventManager.AddHandler(grid.Columns, HandleSortOrderChanged);
				WeakEventManager<ICustomSorter, EventArgs>.AddHandler(sorter, "SortOrderChanged", HandleSortOrderChanged);
				// make sure the sorting is set correctly the first time
				HandleSortOrderChanged(null, null);
			}

			private void HandleSortEvent(object sender, DataGridSortingEventArgs e)
			{
				var grid = (DataGrid)sender;
				var column = e.Column;
				// Marking the event handled stops the DataGrid from applying its own sort; the
				// sorter receives the column Header as its key and the toggled direction, so a
				// column with no arrow is requested as Ascending.
				e.Handled = true;
				ToggleSortDirection(column);
				GetCustomSort(grid).SortRequested(column.Header, column.SortDirection);
			}

			private void HandleSortOrderChanged(object sender, EventArgs eventArgs)
			{
				UpdateGridSortColumn();
				var items = _grid.ItemsSource;
				if (items == null)
				{
					return;
				}
				var view = (ListCollectionView)CollectionViewSource.GetDefaultView(items);
				// A pending row edit is committed only when the sorter asks for it through
				// AutoCommitEdit; assigning CustomSort then re-sorts the view. The cast requires
				// the default view to be a ListCollectionView.
				if (view.IsEditingItem && _sorter != null && _sorter.AutoCommitEdit)
				{
					view.CommitEdit();
				}
				view.CustomSort = _sorter;
			}

			private void UpdateGridSortColumn()
			{
				foreach (DataGridColumn column in _grid.Columns)
				{
					// Columns are matched to the sorter's SortColumn by Header equality, and every
					// other column has its arrow cleared.
					column.SortDirection = Equals(column.Header, _sorter.SortColumn) ? _sorter.SortDirection : null;
				}
			}

			private static void ToggleSortDirection(DataGridColumn column)
			{
				column.SortDirection = column.SortDirection == ListSortDirection.Ascending
					? ListSortDirection.Descending
					: ListSortDirection.Ascending;
			}

			public void DeRegister()
			{
				_grid.Sorting -= HandleSortEvent;
				CollectionChangedEventManager.RemoveHandler(_grid.Columns, HandleSortOrderChanged);
				WeakEventManager<ICustomSorter, EventArgs>.RemoveHandler(_sorter, "SortOrderChanged", HandleSortOrderChanged);
			}
		}
	}
}
