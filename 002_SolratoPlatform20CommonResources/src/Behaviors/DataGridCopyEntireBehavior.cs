/*
 * Copies every row of a DataGrid to the clipboard whenever the bound CopyAllRows value changes,
 * using the grid's own Copy command, then restores the earlier row selection. The value is only a
 * trigger.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
    public class DataGridCopyEntireBehavior : Behavior<DataGrid>
    {
        public static readonly DependencyProperty CopyAllRowsProperty =
            DependencyProperty.Register(nameof(CopyAllRows), typeof(object), typeof(DataGridCopyEntireBehavior),
                new PropertyMetadata(null, OnRowChanged));

        private static void OnRowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DataGridCopyEntireBehavior)?.CopyEntireTable();
        }

        private void CopyEntireTable()
        {
            if (AssociatedObject == null)
            {
                return;
            }

            // SelectedItems is a live collection, so it is copied to a list before SelectAll
            // changes it.
            var selectedItems = AssociatedObject.SelectedItems.Cast<object>().ToList();

            AssociatedObject.SelectAll();
            // The copy runs while every row is selected, so the clipboard content follows the
            // grid's own copy format.
            ApplicationCommands.Copy.Execute(null, AssociatedObject);
            // Restores the saved selection after the copy.
            AssociatedObject.SelectedItems.Clear();

            foreach (var item in selectedItems)
            {
                AssociatedObject.SelectedItems.Add(item);
            }
        }

        public object CopyAllRows
        {
            get => GetValue(CopyAllRowsProperty);
            set => SetValue(CopyAllRowsProperty, value);
        }
    }
}
