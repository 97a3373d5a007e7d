/*
 * Keeps an ordered list of sort keys for one DataGrid so that clicking several headers sorts by
 * all of them, with the most recent click first. Each click toggles the column's arrow, builds a
 * comparer for it, moves it to the front of the list and gives the whole list to the grid's
 * default view as a ColumnComparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Solrato.Platform20.Common.Collections;

namespace Solrato.Platform20.Common.Resources.AttachedProperties
{
	/// <summary>
	/// Multicolumnsort sorter for datagrids.
	/// </summary>
	public class MulticolumnDataGridSorter
	{
		private readonly Func<DataGridColumn, IComparer> _columnComparerProvider;
		/// <summary>
		/// Sort keys in priority order, index 0 being the most recently clicked column, with at
		/// most one entry per header.
		/// </summary>
		private readonly List<SortingDefinition> _sortPrio = new List<SortingDefinition>();

		/// <summary>
		/// Initializes a new instance of the <see cref="MulticolumnDataGridSorter"/> class.
		/// </summary>
		/// <param name="columnComparerProvider">The column comparer provider.</param>
		public MulticolumnDataGridSorter(Func<DataGridColumn, IComparer> columnComparerProvider)
		{
			_columnComparerProvider = columnComparerProvider;
		}

		/// <summary>
		/// Handles the specified sender.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="DataGridSortingEventArgs"/> instance containing the event data.</param>
		public void Handle(object sender, DataGridSortingEventArgs e)
		{
			if (e == null)
			{
				throw new ArgumentNullException("e");
			}
			var column = e.Column;
			e.Handled = true;
			ToggleSortDirection(column);

			var comparer = _columnComparerProvider(column);
			if (column.SortDirection == ListSortDirection.Descending)
			{
				// The column's comparer is wrapped in InvertedComparer when the toggle has just
				// made the column Descending.
				comparer = new InvertedComparer(comparer);
			}
			var key = column.Header;
			// Any entry for this column is removed by reference equality on Header and then
			// re-added at the front. Example: clicking Name then Age gives [Age, Name]; clicking
			// Name again gives [Name descending, Age], and Age keeps the direction it had when it
			// was clicked.
			_sortPrio.RemoveAll(m => m.Column == key);
			_sortPrio.Insert(0, new SortingDefinition(key, comparer));
			var defaultView = (ListCollectionView)CollectionViewSource.GetDefaultView(((DataGrid)sender).ItemsSource);
			// A new ColumnComparer is assigned on each click so the view re-sorts; it shares this
			// same list object rather than a copy.
			defaultView.CustomSort = new ColumnComparer(_sortPrio);
		}

		private static void ToggleSortDirection(DataGridColumn column)
		{
			column.SortDirection = column.SortDirection == ListSortDirection.Ascending
				? ListSortDirection.Descending
				: ListSortDirection.Ascending;
		}

		private class SortingDefinition
		{
			internal object Column { get; private set; }

			internal IComparer Comparer { get; private set; }

			internal SortingDefinition(object property, IComparer comparer)
			{
				Column = property;
				Comparer = comparer;
			}
		}

		private class ColumnComparer : IComparer
		{
			private readonly List<SortingDefinition> _sortPrio;

			public ColumnComparer(List<SortingDefinition> sortPrio)
			{
				_sortPrio = sortPrio;
			}

			public int Compare(object x, object y)
			{
				// Keys are tried in priority order and the first non-zero result decides; items
				// equal on every key, or an empty list, give 0.
				foreach (var definition in _sortPrio)
				{
					var result = definition.Comparer.Compare(x, y);
					if (result != 0)
					{
						return result;
					}
				}
				return 0;
			}
		}
	}
}
