/*
 * Attached properties that let a DataGrid's sorting be handled by an IDynamicDataGridColumnSorter.
 * Setting MulticolumnSort creates a MulticolumnDataGridSorter for the grid once and stores it in
 * the second attached property. That sorter's Handle method is hooked to the grid's Sorting event,
 * and each column's comparer is looked up through the sorter that is attached when the sort runs.
 */
using Solrato.Platform20.Common.Resources.AttachedProperties;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Solrato.Platform20.Common.Resources.Components.DynamicDataGrid
{
    public static class DynamicDataGridSortBehaviour
    {
        public static readonly DependencyProperty MulticolumnSortProperty =
            DependencyProperty.RegisterAttached("MulticolumnSort", typeof(IDynamicDataGridColumnSorter),
            typeof(DynamicDataGridSortBehaviour),
            new UIPropertyMetadata(null, OnMultiColumnSortChanged));

        public static readonly DependencyProperty MulticolumnSorterProperty =
            DependencyProperty.RegisterAttached("MulticolumnSorter", typeof(MulticolumnDataGridSorter),
            typeof(DynamicDataGridSortBehaviour));

        /// <summary>
        /// Both accessors throw on a null target instead of passing it to GetValue or SetValue.
        /// </summary>
        public static IDynamicDataGridColumnSorter GetMulticolumnSort(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            return (IDynamicDataGridColumnSorter)obj.GetValue(MulticolumnSortProperty);
        }

        public static void SetMulticolumnSort(DependencyObject obj, IDynamicDataGridColumnSorter value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            obj.SetValue(MulticolumnSortProperty, value);
        }

        /// <summary>
        /// Every change of the attached value keeps at most one handler subscribed, and clearing
        /// the value removes it.
        /// </summary>
        private static void OnMultiColumnSortChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The cast assumes the property is only attached to a DataGrid; any other element
            // throws InvalidCastException.
            var grid = (DataGrid)sender;
            var sorter = (MulticolumnDataGridSorter)grid.GetValue(MulticolumnSorterProperty);
            if (sorter == null)
            {
                // The lambda reads the attached value each time a sort happens, so replacing
                // MulticolumnSort later takes effect without building a new sorter. Columns are
                // told apart by their Header.
                sorter = new MulticolumnDataGridSorter(column => GetMulticolumnSort(grid).ComparerFor(column.Header));
                grid.SetValue(MulticolumnSorterProperty, sorter);
            }
            // Removing the handler first means setting a new non-null value does not subscribe it
            // a second time.
            grid.Sorting -= sorter.Handle;
            if (e.NewValue != null)
            {
                grid.Sorting += sorter.Handle;
            }
        }


    }

}
