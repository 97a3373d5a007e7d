/*
 * Lays out dashboard elements side by side in one grid row, from an ItemsSource of
 * DashboardElementViewModel items. Assigning ItemsSource rebuilds all columns. Each element gets a
 * column whose width is bound two-way to ElementWidth, and every element except the last is
 * followed by an auto-width column holding a vertical splitter. Elements sit at even columns and
 * splitters at odd ones, and no visibility filtering happens here.
 */
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Solrato.Platform20.Common.Resources.Components.DashboardView
{
    public class DashboardGridRow : Grid
    {
        #region Item Template DependencyProperty

        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(DashboardGridRow),
            new PropertyMetadata(null, OnItemTemplateChanged));


        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>
        /// Applies the new template to the existing presenters without rebuilding the columns.
        /// </summary>
        private static void OnItemTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (DashboardGridRow)d;
            foreach (var child in control.Children.OfType<ContentPresenter>())
            {
                child.ContentTemplate = (DataTemplate)e.NewValue;
            }
        }

        #endregion
        #region ItemsSource DependencyProperty

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable), typeof(DashboardGridRow),
            new PropertyMetadata(null, OnItemsSourceChanged));


        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (DashboardGridRow)d;
            // Cleared up front so a null source leaves no columns; row definitions are left as
            // they are.
            control.Children.Clear();
            control.ColumnDefinitions.Clear();

            if (!(e.NewValue is IEnumerable newValue))
            {
                return;
            }

            var containers = newValue.Cast<object>().Select(control.GenerateContainer).ToArray();
            // Matched to containers by index; the cast throws if an item is not a
            // DashboardElementViewModel.
            var vms = newValue.Cast<DashboardElementViewModel>().ToArray();

            if (containers.Length == 0 || vms.Length == 0)
            {
                return;
            }

            for (var i = 0; i < containers.Length; i++)
            {
                var container = containers[i];
                var itemVm = vms[i];

                var columnDefinition = new ColumnDefinition();
                
                // Two-way with no converter, so a splitter drag stores the raw GridLength in
                // ElementWidth, and ResetDefaultSizeAndVisibility restores one star by notifying.
                var widthBinding = new Binding
                {
                    Source = itemVm,
                    Path = new PropertyPath(nameof(DashboardElementViewModel.ElementWidth)),
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };

                BindingOperations.SetBinding(columnDefinition, ColumnDefinition.WidthProperty, widthBinding);
                
                control.ColumnDefinitions.Add(columnDefinition);

                control.Children.Add(container);
                // Example: three elements go to columns 0, 2 and 4, with splitters in columns 1
                // and 3.
                SetColumn(container, i * 2);

                if (i == containers.Length - 1) // Last position does not need an additional splitter
                {
                    break;
                }

                var splitterColumn = new ColumnDefinition();
                // Auto width lets the column take the splitter's styled width.
                splitterColumn.Width = new GridLength(1, GridUnitType.Auto);
                control.ColumnDefinitions.Add(splitterColumn);

                // Resizes the element columns on both sides; FindResource throws if the style key
                // cannot be found.
                var splitter = new GridSplitter
                {
                    ResizeBehavior = GridResizeBehavior.PreviousAndNext,
                    Style = Application.Current.FindResource("VerticalGridSplitter") as Style
                };

                SetColumn(splitter, (i * 2) + 1);
                control.Children.Add(splitter);
            }
        }

        private ContentPresenter GenerateContainer(object item)
        {
            return new ContentPresenter { Content = item, ContentTemplate = ItemTemplate };
        }

        #endregion
    }
}
