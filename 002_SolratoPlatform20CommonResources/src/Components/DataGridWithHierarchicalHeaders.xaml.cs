/*
 * Builds a data grid whose columns sit under a row of grouped top headers. Each ColumnGroup in
 * ColumnsSource yields one spanning header in the PART_TopHeaders grid and one read-only template
 * column per sub-column in the inner DataGrid. A rebuild runs on Loaded and whenever ColumnsSource
 * is replaced, but only once the template's ScrollViewer can be found, and each rebuild first
 * clears both the header grid and the inner columns. Each top-header column's width is bound to
 * the ActualWidth of its data column, and a scroll handler copies the data grid's horizontal
 * offset onto the top-header scroll viewer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

using Solrato.Platform20.Common.Resources.AttachedProperties;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Resources.Helpers;

namespace Solrato.Platform20.Common.Resources.Components
{
    public partial class DataGridWithHierarchicalHeaders : UserControl
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(DataGridWithHierarchicalHeaders),
                                        new PropertyMetadata(null));

        /// <summary>
        /// Only assigning a new ColumnsSource runs OnChange and a rebuild; adding or removing
        /// groups in the same collection does not, since no collection event is watched here.
        /// </summary>
        public static readonly DependencyProperty ColumnsSourceProperty =
            DependencyProperty.Register("ColumnsSource", typeof(IEnumerable<ColumnGroup>), typeof(DataGridWithHierarchicalHeaders),
                                        new PropertyMetadata(null, OnChange));

        /// <summary>
        /// Like MappedValues, the two templates, CanUserSort, ColumnHeadersVisible and
        /// WideTopHeader, this has no change callback and is read only while AddHeaders runs, so
        /// later changes appear only at the next rebuild.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderStyleProperty =
            DependencyProperty.Register("ColumnHeaderStyle", typeof(Style), typeof(DataGridWithHierarchicalHeaders),
                                        new PropertyMetadata(null));

        public static readonly DependencyProperty SelectionUnitProperty =
            DependencyProperty.Register("SelectionUnit", typeof(DataGridSelectionUnit), typeof(DataGridWithHierarchicalHeaders), new PropertyMetadata(DataGridSelectionUnit.Cell));

        public static readonly DependencyProperty MappedValuesProperty =
            DependencyProperty.Register("MappedValues", typeof(DynamicDataGridMappedValueHandler),
                                        typeof(DataGridWithHierarchicalHeaders),
                                        new PropertyMetadata(null));

        public static readonly DependencyProperty DataGridCellTemplateProperty =
            DependencyProperty.Register("DataGridCellTemplate", typeof(DataTemplate), typeof(DataGridWithHierarchicalHeaders), new PropertyMetadata(null));

        public static readonly DependencyProperty CustomSortProperty =
            DependencyProperty.Register("CustomSort", typeof(ICustomSorter), typeof(DataGridWithHierarchicalHeaders),
                                        new PropertyMetadata(null));

        public static readonly DependencyProperty ColumnHeaderTemplateProperty =
            DependencyProperty.Register("ColumnHeaderTemplate", typeof(DataTemplate), typeof(DataGridWithHierarchicalHeaders), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register("SelectedItems", typeof(ObservableCollection<object>),
                                        typeof(DataGridWithHierarchicalHeaders), new PropertyMetadata(null));

        public static readonly DependencyProperty ColumnHeadersVisibleProperty =
            DependencyProperty.Register("ColumnHeadersVisible", typeof(bool), typeof(DataGridWithHierarchicalHeaders), new PropertyMetadata(true));

        public static readonly DependencyProperty CanUserSortProperty =
            DependencyProperty.Register("CanUserSort", typeof(bool), typeof(DataGridWithHierarchicalHeaders),
                                        new PropertyMetadata(true));

        /// <summary>
        /// Chooses for each sub-column whether the top-header grid binds its MinWidth (true) or its
        /// Width (false) to the data column's ActualWidth.
        /// </summary>
        public static readonly DependencyProperty WideTopHeaderProperty =
            DependencyProperty.Register("WideTopHeader", typeof(bool), typeof(DataGridWithHierarchicalHeaders),
                                        new PropertyMetadata(false));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public IEnumerable<ColumnGroup> ColumnsSource
        {
            get { return (IEnumerable<ColumnGroup>)GetValue(ColumnsSourceProperty); }
            set { SetValue(ColumnsSourceProperty, value); }
        }

        public DataGridSelectionUnit SelectionUnit
        {
            get { return (DataGridSelectionUnit)GetValue(SelectionUnitProperty); }
            set { SetValue(SelectionUnitProperty, value); }
        }

        public DynamicDataGridMappedValueHandler MappedValues
        {
            get { return (DynamicDataGridMappedValueHandler)GetValue(MappedValuesProperty); }
            set { SetValue(MappedValuesProperty, value); }
        }

        public Style ColumnHeaderStyle
        {
            get { return (Style)GetValue(ColumnHeaderStyleProperty); }
            set { SetValue(ColumnHeaderStyleProperty, value); }
        }

        public DataTemplate ColumnHeaderTemplate
        {
            get { return (DataTemplate)GetValue(ColumnHeaderTemplateProperty); }
            set { SetValue(ColumnHeaderTemplateProperty, value); }
        }

        public DataTemplate DataGridCellTemplate
        {
            get { return (DataTemplate)GetValue(DataGridCellTemplateProperty); }
            set { SetValue(DataGridCellTemplateProperty, value); }
        }

        public ICustomSorter CustomSort
        {
            get { return (ICustomSorter)GetValue(CustomSortProperty); }
            set { SetValue(CustomSortProperty, value); }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "view needs to set this")]
        public ObservableCollection<object> SelectedItems
        {
            get { return (ObservableCollection<object>)GetValue(SelectedItemsProperty); }

            set { SetValue(SelectedItemsProperty, value); }
        }

        public bool ColumnHeadersVisible
        {
            get { return (bool)GetValue(ColumnHeadersVisibleProperty); }
            set { SetValue(ColumnHeadersVisibleProperty, value); }
        }

        public bool CanUserSort
        {
            get { return (bool)GetValue(CanUserSortProperty); }
            set { SetValue(CanUserSortProperty, value); }
        }

        public bool WideTopHeader
        {
            get { return (bool)GetValue(WideTopHeaderProperty); }
            set { SetValue(WideTopHeaderProperty, value); }
        }

        /// <summary>
        /// OnChange can run before the visual tree is built, when TopHeaders finds no ScrollViewer
        /// and the build is skipped, so Loaded gives it another try; Loaded may fire more than
        /// once, and each time rebuilds from scratch.
        /// </summary>
        public DataGridWithHierarchicalHeaders()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        private static void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            TryAddHeaders((DataGridWithHierarchicalHeaders)sender);
        }

        private static void OnChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TryAddHeaders((DataGridWithHierarchicalHeaders)d);
        }

        /// <summary>
        /// A non-null TopHeaders result is taken as the sign that the template parts are in place;
        /// otherwise nothing happens until a later Loaded or ColumnsSource change.
        /// </summary>
        private static void TryAddHeaders(DataGridWithHierarchicalHeaders grid)
        {
            if (TopHeaders(grid) != null)
            {
                AddHeaders(grid);
            }
        }

        private static void AddHeaders(DataGridWithHierarchicalHeaders grid)
        {
            // The header grid and the inner columns are cleared together because inner column i
            // must stay matched with column definition i; stale entries from an earlier build
            // would shift every header.
            TopHeaders(grid).ColumnDefinitions.Clear();
            TopHeaders(grid).Children.Clear();
            grid.InnerDataGrid.Columns.Clear();

            // A null ColumnsSource counts as empty, so the rebuild then only clears.
            foreach (ColumnGroup columnGroup in grid.ColumnsSource ?? new ObservableCollection<ColumnGroup>())
            {
                // AddTopHeader must run before AddSubHeaders because it reads the inner column
                // count before this group's columns are added, which is the index of the group's
                // first sub-column. For groups of 2 and 3 sub-columns, the first header sits at
                // column 0 spanning 2 and the second at column 2 spanning 3.
                AddTopHeader(columnGroup, grid);
                AddSubHeaders(columnGroup, grid);
            }

            // Runs after every rebuild and sets Clip to null on the first ScrollViewer found,
            // which TryAddHeaders has already shown to exist.
            ResetClippingCreatedByClippingBorder(grid);
        }

        private static void ResetClippingCreatedByClippingBorder(DependencyObject grid)
        {
            grid.FindChildOfType<ScrollViewer>().Clip = null;
        }

        private static void AddTopHeader(ColumnGroup columnGroup, DataGridWithHierarchicalHeaders grid)
        {
            // A DataGridColumnHeader is used as a free-standing element in the top-header Grid,
            // showing the group's TopColumn object with the shared ColumnHeaderStyle.
            var topHeader = new DataGridColumnHeader
            {
                Content = columnGroup.TopColumn,
                Style = grid.ColumnHeaderStyle
            };
            Grid.SetColumn(topHeader, grid.InnerDataGrid.Columns.Count);
            // A group with no sub-columns adds no column definitions, so it gets no top header.
            if (columnGroup.SubColumns.Count == 0)
            {
                return;
            }
            // Spanning exactly the sub-column count makes the header cover only the column
            // definitions that AddSubHeaders adds next.
            Grid.SetColumnSpan(topHeader, columnGroup.SubColumns.Count);

            TopHeaders(grid).Children.Add(topHeader);
        }

        private static void AddSubHeaders(ColumnGroup columnGroup, DataGridWithHierarchicalHeaders grid)
        {
            // Each sub-column gives one read-only DynamicDataGridTemplateColumn, with the
            // sub-column object as its header, and one matching ColumnDefinition in the top-header
            // grid.
            foreach (object subColumn in columnGroup.SubColumns)
            {
                var columnDefinition = new ColumnDefinition();

                var dynamicDataGridTemplateColumn = new DynamicDataGridTemplateColumn
                {
                    Header = subColumn,
                    MappedValueHandler = grid.MappedValues,
                    IsReadOnly = true,
                    CanUserSort = grid.CanUserSort
                };

                // A template replaces the column's own only when it is set, so a null property
                // leaves the column's defaults.
                if (grid.ColumnHeaderTemplate != null)
                {
                    dynamicDataGridTemplateColumn.HeaderTemplate = grid.ColumnHeaderTemplate;
                }

                if (grid.DataGridCellTemplate != null)
                {
                    dynamicDataGridTemplateColumn.CellTemplate = grid.DataGridCellTemplate;
                }

                // WPF's DataGrid sorts a template column only when its SortMemberPath is
                // non-empty, so a string is set whenever the inner grid allows column sorting.
                // This check reads InnerDataGrid.CanUserSortColumns, which is separate from the
                // CanUserSort value copied above.
                if (grid.InnerDataGrid.CanUserSortColumns)
                {
                    dynamicDataGridTemplateColumn.SortMemberPath = "JustAStringToActivateSorting";
                }

                // Runs once per sub-column but sets the same value each time; All shows both row
                // and column headers, and None hides both.
                grid.InnerDataGrid.HeadersVisibility = grid.ColumnHeadersVisible ? DataGridHeadersVisibility.All : DataGridHeadersVisibility.None;

                // With MinWidth bound, the top-header column keeps its default star Width, so it
                // is at least as wide as its data column and may take spare room; with Width
                // bound, it follows the data column's width through GridWidthConverter.
                if (grid.WideTopHeader)
                {
                    columnDefinition.SetBinding(ColumnDefinition.MinWidthProperty, new Binding
                    {
                        Source = dynamicDataGridTemplateColumn,
                        Path = new PropertyPath("ActualWidth"),
                        Converter = new GridMinWidthConverter()
                    });
                }
                else
                {
                    columnDefinition.SetBinding(ColumnDefinition.WidthProperty, new Binding
                    {
                        Source = dynamicDataGridTemplateColumn,
                        Path = new PropertyPath("ActualWidth"),
                        Converter = new GridWidthConverter()
                    });
                }

                grid.InnerDataGrid.Columns.Add(dynamicDataGridTemplateColumn);
                TopHeaders(grid).ColumnDefinitions.Add(columnDefinition);
            }
        }

        /// <summary>
        /// Looks up PART_TopHeaders in the template of the first ScrollViewer found; the null
        /// return when no ScrollViewer exists yet is what TryAddHeaders relies on.
        /// </summary>
        private static Grid TopHeaders(DependencyObject grid)
        {
            var scrollViewer = grid.FindChildOfType<ScrollViewer>();
            if (scrollViewer == null)
            {
                return null;
            }

            return FindNamedDataGridPart<Grid>(scrollViewer, "PART_TopHeaders");
        }

        /// <summary>
        /// Copies the data grid's horizontal offset onto PART_TopHeaderScrollViewer so the top
        /// headers stay over their columns; it returns early when that part is absent.
        /// </summary>
        private void DataGridScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var scrollViewer = (sender as DataGrid).FindChildOfType<ScrollViewer>();
            var topHeadersScrollViewer = FindNamedDataGridPart<ScrollViewer>(scrollViewer, "PART_TopHeaderScrollViewer");
            if (topHeadersScrollViewer == null)
            {
                return;
            }
            topHeadersScrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset);
        }

        /// <summary>
        /// FindName searches the ScrollViewer's template namescope; a missing name gives null,
        /// while a part of another type makes the cast throw.
        /// </summary>
        private static T FindNamedDataGridPart<T>(ScrollViewer scrolViewer, string partTopheaders)
        {
            return (T)scrolViewer.Template.FindName(partTopheaders, scrolViewer);
        }
    }

    /// <summary>
    /// Pairs one top-header object with its sub-column objects, each of which becomes one data
    /// column. SubColumns is stored as given and not watched, so later edits show only after a
    /// rebuild, and a null collection makes the build fail at SubColumns.Count.
    /// </summary>
    public class ColumnGroup
    {
        public object TopColumn { get; set; }
        public ObservableCollection<object> SubColumns { get; private set; }

        public ColumnGroup(object topColumn, ObservableCollection<object> subColumns)
        {
            TopColumn = topColumn;
            SubColumns = subColumns;
        }
    }
}
