/*
 * Builds a grid of dashboard rows from ItemsSource, which must hold DashboardRowViewModel items.
 * Each time ItemsSource is assigned, the children and row definitions are discarded and rebuilt.
 * Every visible row gets a content row whose height is bound two-way to RowHeight, followed by a
 * splitter row whose height is bound to IsSplitterNeededAfter. Content sits at even grid rows and
 * splitters at odd ones, counted over visible rows only, so hidden rows leave no gaps.
 * ItemTemplate changes are pushed into the existing presenters without a rebuild.
 */
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Solrato.Platform20.Common.Resources.Converters;

namespace Solrato.Platform20.Common.Resources.Components.DashboardView
{
    /// <summary>
    /// Displays rows in a dashboard without grid limitations, because those would cause wrong behaviour when reordering which
    /// rows are maximized/minimized.
    /// </summary>
    public class DashboardGrid : Grid
    {
        #region Item Template DependencyProperty

        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(DashboardGrid),
            new PropertyMetadata(null, OnItemTemplateChanged));


        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>
        /// Pushes the new template into the presenters already generated, so a template change does
        /// not need the rows rebuilt.
        /// </summary>
        private static void OnItemTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (DashboardGrid)d;
            foreach (var child in control.Children.OfType<ContentPresenter>())
            {
                child.ContentTemplate = (DataTemplate)e.NewValue;
            }
        }

        #endregion
        #region ItemsSource DependencyProperty

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable), typeof(DashboardGrid),
            new PropertyMetadata(null, OnItemsSourceChanged));


        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (DashboardGrid)d;
            // Cleared first so that a null or non-enumerable source leaves an empty grid; column
            // definitions are not touched.
            control.Children.Clear();
            control.RowDefinitions.Clear();

            if (!(e.NewValue is IEnumerable newValue))
            {
                return;
            }

            // Both arrays come from the same enumeration and are matched by index; the second cast
            // throws if any item is not a DashboardRowViewModel.
            var containers = newValue.Cast<object>().Select(control.GenerateContainer).ToArray();
            var rowModels = newValue.Cast<DashboardRowViewModel>().ToArray();

            if (containers.Length == 0 || rowModels.Length == 0)
            {
                return;
            }
            // Counts visible rows only. Example: visible, hidden, visible puts content in grid
            // rows 0 and 2, with a splitter in row 1.
            int actualRow = -1;
            for (var i = 0; i < containers.Length; i++)
            {
                var container = containers[i];
                var rowVm = rowModels[i];
                if (rowVm.IsVisible)
                {
                    actualRow++;

                    var rowDefinition = new RowDefinition();

                    // Two-way, so dragging a splitter writes the new height back to RowHeight,
                    // whose setter ignores it when the row is locked as last or is the only
                    // visible row.
                    var heightBinding = new Binding
                    {
                        Source = rowVm,
                        Path = new PropertyPath("RowHeight"),
                        Mode = BindingMode.TwoWay,
                        Converter = new GridLengthMoreThanOneRemoveStarConverter(),
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                    };

                    BindingOperations.SetBinding(rowDefinition, RowDefinition.HeightProperty, heightBinding);

                    control.RowDefinitions.Add(rowDefinition);

                    control.Children.Add(container);
                    SetRow(container, actualRow * 2);

                    // The test uses the source index, so when trailing rows are hidden, the last
                    // visible row still gets a splitter row, sized by its IsSplitterNeededAfter.
                    if (i == containers.Length - 1) // Last position does not need an additional splitter
                    {
                        break;
                    }

                    var splitterRow = new RowDefinition();

                    // Collapses the splitter row to zero when no splitter is needed, and otherwise
                    // lets it size to the splitter.
                    var splitterHeight = new Binding
                    {
                        Source = rowVm,
                        Path = new PropertyPath(nameof(DashboardRowViewModel.IsSplitterNeededAfter)),
                        Mode = BindingMode.OneWay,
                        Converter = new BoolToValueConverter { 
                            FalseValue = new GridLength(0),
                            TrueValue = GridLength.Auto
                        },
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                    };

                    BindingOperations.SetBinding(splitterRow, RowDefinition.HeightProperty, splitterHeight);
                    control.RowDefinitions.Add(splitterRow);

                    // PreviousAndNext resizes the content rows above and below; FindResource
                    // throws if the style key is not in the application resources.
                    var splitter = new GridSplitter
                    {
                        ResizeBehavior = GridResizeBehavior.PreviousAndNext,
                        Style = Application.Current.FindResource("HorizontalGridSplitter") as Style
                    };
                    
                    SetRow(splitter, (actualRow * 2) + 1);
                    control.Children.Add(splitter);
                }
            }
        }

        private ContentPresenter GenerateContainer(object item)
        {
            return new ContentPresenter { Content = item, ContentTemplate = ItemTemplate };
        }

        #endregion

    }
}
