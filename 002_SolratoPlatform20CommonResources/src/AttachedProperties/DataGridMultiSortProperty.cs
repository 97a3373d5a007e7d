/*
 * Adds an opt-in MulticolumnSort flag to a DataGrid that routes header clicks to a
 * MulticolumnDataGridSorter. The sorter is created once per grid and kept in the MulticolumnSorter
 * attached property. For each clicked column it gets a comparer that reads the column's
 * SortMemberPath by reflection and compares the two values with NaturalSortComparer.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

using Solrato.Platform20.Common.Comparer;

namespace Solrato.Platform20.Common.Resources.AttachedProperties
{
	public static class DataGridMultiSortProperty
	{
		public static readonly DependencyProperty MulticolumnSortProperty = DependencyProperty.RegisterAttached(
			"MulticolumnSort", typeof(bool), typeof(DataGridMultiSortProperty), new UIPropertyMetadata(false, OnMultiColumnSortChanged));

		public static readonly DependencyProperty MulticolumnSorterProperty = DependencyProperty.RegisterAttached(
			"MulticolumnSorter", typeof(MulticolumnDataGridSorter), typeof(DataGridMultiSortProperty));

		/// <summary>
		/// Gets the multicolumn sort.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <returns>returns if multicolumnsort is active</returns>
		public static bool GetMulticolumnSort(DependencyObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			return (bool)obj.GetValue(MulticolumnSortProperty);
		}

		/// <summary>
		/// Sets the multicolumn sort.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <param name="value">The value.</param>
		public static void SetMulticolumnSort(DependencyObject obj, bool value)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			obj.SetValue(MulticolumnSortProperty, value);
		}

		private static void OnMultiColumnSortChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var grid = (DataGrid)sender;
			var sorter = (MulticolumnDataGridSorter)grid.GetValue(MulticolumnSorterProperty);
			// The sorter is reused from the grid rather than recreated, because removing
			// sorter.Handle from Sorting only works with the same instance that was added.
			if (sorter == null)
			{
				sorter = new MulticolumnDataGridSorter(column => new MemberPathComparer(column.SortMemberPath));
				grid.SetValue(MulticolumnSorterProperty, sorter);
			}
			// True subscribes and false unsubscribes; a property callback runs only when the value
			// really changes, so setting true twice does not subscribe twice.
			if ((bool)e.NewValue)
			{
				grid.Sorting += sorter.Handle;
			}
			else
			{
				grid.Sorting -= sorter.Handle;
			}
		}

		private class MemberPathComparer : IComparer
		{
			private readonly string _sortMember;

			public MemberPathComparer(string sortMember)
			{
				_sortMember = sortMember;
			}

			public int Compare(object x, object y)
			{
				// Each item is read through the property named by SortMemberPath on its own
				// runtime type; a value that is not IComparable is passed on as null.
				var xValue = PropertyValue(x, _sortMember);
				var yValue = PropertyValue(y, _sortMember);
				return NaturalSortComparer.Default.Compare(xValue, yValue);
			}

			private static IComparable PropertyValue(object obj, string propertyName)
			{
				return obj.GetType().GetProperty(propertyName).GetValue(obj, null) as IComparable;
			}
		}
	}
}
