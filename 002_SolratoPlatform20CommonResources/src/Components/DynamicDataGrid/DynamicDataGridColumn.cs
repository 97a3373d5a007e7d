/*
 * Attached properties let a WPF DataGrid build one template column per object in a bound column
 * collection and fill each cell from a mapped-value handler keyed by column header and row item.
 * Setting the column collection creates a per-grid DataGridContext, stored in a private attached
 * property, which hooks the grid's Loaded and LoadingRow events and listens weakly to the column
 * and item collections. Columns are created only once the grid has loaded: the first Loaded event
 * sets the context's Loaded flag and adds the bound columns, and later Add, Remove, Move and Reset
 * notifications keep the grid in step. Templates, styles and the handler are copied from the grid
 * into each column as it is built, and each loading row has its cell contents bound to the
 * handler's values. A row counter shared by every grid draws a bottom border on every Nth loaded
 * row.
 */
#region

using Solrato.Platform20.Common.Resources.AttachedProperties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

#endregion

namespace Solrato.Platform20.Common.Resources.Components.DynamicDataGrid
  {
  /// <summary>
  ///  This class implements attached properties to support databinding to a data grid.
  ///  These new attached properties are:
  ///  - "DynamicDataGridColumns": These are column definitions used to generate columns
  ///  - "MappedValues": Needed to map values to templates
  ///  - "HeaderTemplate": We can use a custom template for column headers
  ///  - "CellTemplate": We can use a custom template for cells
  ///  - "CellEditingTemplate": We can use a custom template for cells when they use edit mode
  /// </summary>
  public static class DynamicDataGridColumn
    {
    #region Fields

    /// <summary>
    /// Holds the column definitions, one grid column per item; an observable collection is followed
    /// for changes, while a plain enumerable is read once. Each column's position in this
    /// collection is also the index it is inserted at.
    /// </summary>
    public static readonly DependencyProperty DynamicDataGridColumnsProperty = DependencyProperty.RegisterAttached(
      "DynamicDataGridColumns", typeof(IEnumerable), typeof(DynamicDataGridColumn),
      new UIPropertyMetadata(null, OnDynamicDataGridColumnsPropertyChanged));

    /// <summary>
    /// The handler that supplies each cell's value object; it is copied into every column as it is
    /// built and queried as rows load, and setting a non-null one rebuilds the columns when the
    /// column collection is observable.
    /// </summary>
    public static readonly DependencyProperty MappedValuesProperty = DependencyProperty.RegisterAttached(
      "MappedValues", typeof(DynamicDataGridMappedValueHandler), typeof(DynamicDataGridColumn),
      new UIPropertyMetadata(null, OnMappedValuesPropertyChanged));

    /// <summary>
    /// This property and the selector, style and template properties below do nothing when they
    /// change; their values are copied into a column only as it is built, so a later change reaches
    /// only columns added afterwards.
    /// </summary>
    public static readonly DependencyProperty HeaderTemplateProperty = DependencyProperty.RegisterAttached(
      "HeaderTemplate", typeof(DataTemplate), typeof(DynamicDataGridColumn),
      new UIPropertyMetadata(null, OnHeaderTemplatePropertyChanged));

    public static readonly DependencyProperty HeaderTemplateSelectorProperty =
      DependencyProperty.RegisterAttached(
      "HeaderTemplateSelector", typeof(DataTemplateSelector), typeof(DynamicDataGridColumn),
      new UIPropertyMetadata(null, OnHeaderTemplateSelectorPropertyChanged));

    public static readonly DependencyProperty CellStyleProperty = DependencyProperty.RegisterAttached(
      "CellStyle", typeof(Style),
      typeof(DynamicDataGridColumn), new UIPropertyMetadata(null, OnCellStylePropertyChanged));

    public static readonly DependencyProperty HeaderStyleProperty = DependencyProperty.RegisterAttached(
      "HeaderStyle", typeof(Style),
      typeof(DynamicDataGridColumn), new UIPropertyMetadata(null, OnHeaderStylePropertyChanged));

    public static readonly DependencyProperty DynamicDataGridCellTemplateProperty =
      DependencyProperty.RegisterAttached(
      "DynamicDataGridCellTemplate", typeof(DataTemplate), typeof(DynamicDataGridColumn),
      new UIPropertyMetadata(null, OnCellTemplatePropertyChanged));

    public static readonly DependencyProperty DynamicDataGridCellEditingTemplateProperty =
      DependencyProperty.RegisterAttached(
      "DynamicDataGridCellEditingTemplate", typeof(DataTemplate), typeof(DynamicDataGridColumn),
      new UIPropertyMetadata(null, OnCellEditingTemplatePropertyChanged));

    /// <summary>
    /// Private, so only this class sets it; it holds the single DataGridContext of each grid, which
    /// lets every callback find the same context and its listeners.
    /// </summary>
    private static readonly DependencyProperty DynamicDataGridContextProperty =
      DependencyProperty.RegisterAttached("DynamicDataGridContext", typeof(DataGridContext), typeof(DataGrid),
      new UIPropertyMetadata(null));

    /// <summary>
    /// The divider interval N; the default 0, or any negative value, turns dividers off because
    /// only values above zero are used.
    /// </summary>
    public static readonly DependencyProperty DynamicDataGridAddRowDividerAtProperty =
      DependencyProperty.RegisterAttached(
      "DynamicDataGridAddRowDividerAt", typeof(int), typeof(DataGrid), new UIPropertyMetadata(0));

    public static readonly DependencyProperty DynamicDataGridRestoreHorizontalOffsetWhenIdleProperty =
      DependencyProperty.RegisterAttached(
      "DynamicDataGridRestoreHorizontalOffsetWhenIdle", typeof(bool), typeof(DynamicDataGridColumn),
      new UIPropertyMetadata(false, OnDynamicDataGridRestoreHorizontalOffsetWhenIdle));

    /// <summary>
    /// Counts LoadingRow events across every grid in the process, since it is static; it is not a
    /// row index. Each Remove event on an item collection subtracts one, and a Reset sets it to
    /// zero.
    /// </summary>
    private static int _rowCounter;

    #endregion

    #region Methods

    private static void OnDynamicDataGridColumnsPropertyChanged(DependencyObject dependencyObject,
      DependencyPropertyChangedEventArgs args)
      {
      // Skip this one, as it does not apply to us
      if (!(dependencyObject is DataGrid dataGrid))
        return;

      // Getting the context first wires the grid events and, on a grid that is already loaded,
      // adds the bound columns at once.
      DataGridContext dataGridContext = ContextForGrid(dataGrid);

      INotifyCollectionChanged columns = args.NewValue as INotifyCollectionChanged;
      INotifyCollectionChanged items = dataGrid.ItemsSource as INotifyCollectionChanged;
      // Only when the new column value is null and the ItemsSource lacks change notification is
      // everything taken down: event handlers detached, listeners dropped and the stored context
      // removed. A plain list bound as columns is not observed but its columns are still added.
      if (args.NewValue == null && items == null)
        {
        // the user just wanted to remove the columns and the mapping
        dataGrid.Loaded -= OnGridLoaded;
        dataGrid.LoadingRow -= OnRowLoading;
        dataGrid.UnloadingRow -= OnRowUnloading;
        dataGridContext.Dispose();
        dataGrid.ClearValue(DynamicDataGridContextProperty);
        return;
        }

      // Rebinding drops every dynamic column before adding columns again. An observable list gets
      // its columns back from SetSources, while a plain enumerable such as a List of three headers
      // has no change events, so columns is null and the next line adds the three (once the grid
      // has loaded; otherwise OnGridLoaded adds them).
      dataGridContext.SetSources(columns, items);
      if (columns == null && args.NewValue != null)
        dataGridContext.AddColumns((IEnumerable)args.NewValue);
      }

    /// <summary>
    /// Returns the grid's stored context, or creates, stores and wires a new one, so the grid event
    /// handlers are attached once per context.
    /// </summary>
    private static DataGridContext ContextForGrid(DataGrid dataGrid)
      {
      DataGridContext existing = (DataGridContext)dataGrid.GetValue(DynamicDataGridContextProperty);
      if (existing != null)
        return existing;

      DataGridContext dataGridContext = new DataGridContext(dataGrid);
      // Stored before OnGridLoaded can run below, because OnGridLoaded calls back into this
      // method; finding the context already stored is what stops that call from creating a second
      // one.
      dataGrid.SetValue(DynamicDataGridContextProperty, dataGridContext);

      dataGrid.Loaded += OnGridLoaded;
      dataGrid.LoadingRow += OnRowLoading;
      dataGrid.UnloadingRow += OnRowUnloading;
      // Loaded has already fired for a grid that is showing, so the handler is run by hand; it
      // ignores its args, so passing null is harmless.
      if (dataGrid.IsLoaded)
        OnGridLoaded(dataGrid, null);

      return dataGridContext;
      }

    private static void OnRowUnloading(object sender, DataGridRowEventArgs e)
      {
      // If we dispose here, the grid might not be visible if user uses a data trigger
      }

    /// <summary>
    /// Runs for each row the grid creates or reuses: it binds the content of every cell in the row
    /// to the handler's value for that column header and the row's data item, then counts the row
    /// for dividers.
    /// </summary>
    private static void OnRowLoading(object sender, DataGridRowEventArgs e)
      {
      DataGrid dataGrid = (DataGrid)sender;
      DynamicDataGridMappedValueHandler mappedValue = GetMappedValues(dataGrid);

      foreach (var DataGridColumn in dataGrid.Columns)
        {
        var content = DataGridColumn.GetCellContent(e.Row);
        // A column may have no generated element for this row; such cells are skipped.
        if (content == null) continue;
        content.SetBinding(ContentControl.ContentProperty,
                           new Binding { Source = mappedValue?.ReturnIfExistAddIfNot(DataGridColumn.Header, e.Row.DataContext) });
        }

      var addRowDividerAt = (int)dataGrid.GetValue(DynamicDataGridAddRowDividerAtProperty);
      if (addRowDividerAt > 0)
        {
        _rowCounter++;
        // With N = 3, the 3rd, 6th and 9th LoadingRow events get a one-pixel bottom border;
        // because the counter is shared, rows loading in other grids also advance the count.
        if (_rowCounter % addRowDividerAt == 0)
          e.Row.BorderThickness = new Thickness(0, 0, 0, 1);
        }
      }

    /// <summary>
    /// Handles only the first Loaded, since it detaches itself. It then marks the context loaded so
    /// AddColumns stops returning early, and adds the bound columns.
    /// </summary>
    private static void OnGridLoaded(object sender, RoutedEventArgs args)
      {
      DataGrid dataGrid = (DataGrid)sender;
      dataGrid.Loaded -= OnGridLoaded;

      DataGridContext context = ContextForGrid(dataGrid);
      context.Loaded = true;
      context.AddColumns(GetDynamicDataGridColumns(dataGrid));

      // The flag is raised around the selection refresh and lowered in finally, so an exception
      // cannot leave it set.
      dataGrid.SetValue(MultipleSelectedItemsProperties.IsRefreshingSelectedItemsProperty, true);
      try
        {
        RefreshSelectedItems(dataGrid.SelectedItems);
        }
      finally
        {
        dataGrid.SetValue(MultipleSelectedItemsProperties.IsRefreshingSelectedItemsProperty, false);
        }
      }

    private static void RefreshSelectedItems(IList selectedItems)
      {
      if (selectedItems == null || selectedItems.Count == 0)
        return;

      // Copied first because Clear empties the very list being walked. For example, two selected
      // items are cleared and then added back one by one.
      var selectedItemsCopy = selectedItems.Cast<object>().ToList();
      selectedItems.Clear();
      foreach (var selectedItem in selectedItemsCopy)
        selectedItems.Add(selectedItem);
      }

    private static void OnCellTemplatePropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
      {
      }

    private static void OnHeaderTemplatePropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
      {
      // Handled in DataGridContext.AddColumns
      }

    private static void OnHeaderTemplateSelectorPropertyChanged(DependencyObject depObj,
      DependencyPropertyChangedEventArgs e)
      {
      // Handled in DataGridContext.AddColumns
      }

    private static void OnCellStylePropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
      {
      // Handled in DataGridContext.AddColumns
      }

    private static void OnHeaderStylePropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
      {
      // Handled in DataGridContext.AddColumns
      }

    private static void OnCellEditingTemplatePropertyChanged(DependencyObject depObj,
      DependencyPropertyChangedEventArgs e)
      {
      }

    /// <summary>
    /// Acts only for a non-null handler on a grid whose column collection is observable. SetSources
    /// then removes and re-adds every dynamic column, which is how existing columns receive the new
    /// handler; setting null leaves existing columns with the old one.
    /// </summary>
    private static void OnMappedValuesPropertyChanged(DependencyObject dependencyObject,
      DependencyPropertyChangedEventArgs e)
      {
      // Skip this one, as it does not apply to us
      if (!(dependencyObject is DataGrid dataGrid))
        return;

      if (e.NewValue == null)
        return;

      if (!(GetDynamicDataGridColumns(dataGrid) is INotifyCollectionChanged columns))
        return;

      INotifyCollectionChanged items = dataGrid.ItemsSource as INotifyCollectionChanged;

      DataGridContext context = ContextForGrid(dataGrid);
      context.SetSources(columns, items);
      }

    private static void OnDynamicDataGridRestoreHorizontalOffsetWhenIdle(DependencyObject dependencyObject,
      DependencyPropertyChangedEventArgs e)
      {
      // Skip this one, as it does not apply to us
      if (!(dependencyObject is DataGrid dataGrid)) return;

      DataGridContext dataGridContext = (DataGridContext)dataGrid.GetValue(DynamicDataGridContextProperty);
      if (dataGridContext == null) return;

      var oldValue = (bool)e.OldValue;
      var newValue = (bool)e.NewValue;

      // Only a change from false to true acts, and only once the grid has a context; to run it
      // again the value must go back to false first.
      if (oldValue == false && newValue)
        dataGridContext.RestoreHorizontalOffsetWhenIdle();
      }

    /// <summary>
    /// Each accessor below throws ArgumentNullException for a null target and otherwise reads or
    /// writes the attached value with no further check.
    /// </summary>
    public static IEnumerable GetDynamicDataGridColumns(DependencyObject dataGrid)
      {
      if (dataGrid == null)
        throw new ArgumentNullException("dataGrid");

      return (IEnumerable)dataGrid.GetValue(DynamicDataGridColumnsProperty);
      }

    public static void SetDynamicDataGridColumns(DependencyObject dataGrid, IEnumerable value)
      {
      if (dataGrid == null)
        throw new ArgumentNullException("dataGrid");

      dataGrid.SetValue(DynamicDataGridColumnsProperty, value);
      }

    public static DynamicDataGridMappedValueHandler GetMappedValues(DependencyObject dataGrid)
      {
      if (dataGrid == null)
        throw new ArgumentNullException("dataGrid");

      return (DynamicDataGridMappedValueHandler)dataGrid.GetValue(MappedValuesProperty);
      }

    public static void SetMappedValues(DependencyObject dataGrid, DynamicDataGridMappedValueHandler value)
      {
      if (dataGrid == null)
        throw new ArgumentNullException("dataGrid");

      dataGrid.SetValue(MappedValuesProperty, value);
      }

    public static DataTemplate GetHeaderTemplate(DependencyObject dataGrid)
      {
      if (dataGrid == null)
        throw new ArgumentNullException("dataGrid");

      return (DataTemplate)dataGrid.GetValue(HeaderTemplateProperty);
      }

    public static void SetHeaderTemplate(DependencyObject dataGrid, DataTemplate value)
      {
      if (dataGrid == null)
        throw new ArgumentNullException("dataGrid");

      dataGrid.SetValue(HeaderTemplateProperty, value);
      }

    public static DataTemplateSelector GetHeaderTemplateSelector(DependencyObject dataGrid)
      {
      if (dataGrid == null)
        throw new ArgumentNullException("dataGrid");

      return (DataTemplateSelector)dataGrid.GetValue(HeaderTemplateSelectorProperty);
      }

    public static void SetHeaderTemplateSelector(DependencyObject dataGrid, DataTemplateSelector value)
      {
      if (dataGrid == null)
        throw new ArgumentNullException("dataGrid");

      dataGrid.SetValue(HeaderTemplateSelectorProperty, value);
      }

    public static Style GetCellStyle(DependencyObject dataGrid)
      {
      if (dataGrid == null)
        throw new ArgumentNullException("dataGrid");

      return (Style)dataGrid.GetValue(CellStyleProperty);
      }

    public static void SetCellStyle(DependencyObject dataGrid, Style value)
      {
      if (dataGrid == null)
        throw new ArgumentNullException("dataGrid");

      dataGrid.SetValue(CellStyleProperty, value);
      }

    public static Style GetHeaderStyle(DependencyObject dataGrid)
      {
      if (dataGrid == null)
        throw new ArgumentNullException("dataGrid");

      return (Style)dataGrid.GetValue(HeaderStyleProperty);
      }

    public static void SetHeaderStyle(DependencyObject dataGrid, Style value)
      {
      if (dataGrid == null)
        throw new ArgumentNullException("dataGrid");

      dataGrid.SetValue(HeaderStyleProperty, value);
      }

    public static DataTemplate GetDynamicDataGridCellTemplate(DependencyObject dataGrid)
      {
      if (dataGrid == null)
        throw new ArgumentNullException("dataGrid");

      return (DataTemplate)dataGrid.GetValue(DynamicDataGridCellTemplateProperty);
      }

    public static void SetDynamicDataGridCellTemplate(DependencyObject dataGrid, DataTemplate value)
      {
      if (dataGrid == null)
        throw new ArgumentNullException("dataGrid");

      dataGrid.SetValue(DynamicDataGridCellTemplateProperty, value);
      }

    public static DataTemplate GetDynamicDataGridCellEditingTemplate(DependencyObject dataGrid)
      {
      if (dataGrid == null)
        throw new ArgumentNullException("dataGrid");

      return (DataTemplate)dataGrid.GetValue(DynamicDataGridCellEditingTemplateProperty);
      }

    public static void SetDynamicDataGridCellEditingTemplate(DependencyObject dataGrid, DataTemplate value)
      {
      if (dataGrid == null)
        throw new ArgumentNullException("dataGrid");

      dataGrid.SetValue(DynamicDataGridCellEditingTemplateProperty, value);
      }

    public static int GetDynamicDataGridAddRowDividerAt(DependencyObject dataGrid)
      {
      if (dataGrid == null)
        throw new ArgumentNullException("dataGrid");

      return (int)dataGrid.GetValue(DynamicDataGridAddRowDividerAtProperty);
      }

    public static void SetDynamicDataGridAddRowDividerAt(DependencyObject dataGrid, int value)
      {
      if (dataGrid == null)
        throw new ArgumentNullException("dataGrid");

      dataGrid.SetValue(DynamicDataGridAddRowDividerAtProperty, value);
      }

    public static bool GetDynamicDataGridRestoreHorizontalOffsetWhenIdle(DependencyObject dataGrid)
      {
      if (dataGrid == null)
        throw new ArgumentNullException("dataGrid");

      return (bool)dataGrid.GetValue(DynamicDataGridRestoreHorizontalOffsetWhenIdleProperty);
      }

    public static void SetDynamicDataGridRestoreHorizontalOffsetWhenIdle(DependencyObject dataGrid, bool value)
      {
      if (dataGrid == null)
        throw new ArgumentNullException("dataGrid");

      dataGrid.SetValue(DynamicDataGridRestoreHorizontalOffsetWhenIdleProperty, value);
      }
    #endregion

    /// <summary>
    /// Per-grid state: weak listeners on the column and item collections, the Loaded gate for
    /// adding columns, and the horizontal offset helper; the change handlers reach the grid through
    /// _dataGrid.
    /// </summary>
    private class DataGridContext
      {
      #region Fields

      private readonly ChangeableValue _columns;
      private readonly ChangeableValue _items;
      private readonly DataGridHorizontalOffset _horizontalOffset;
      /// <summary>
      /// Set to null by Dispose; both change handlers return early when it is null.
      /// </summary>
      private DataGrid _dataGrid;

      #endregion

      #region Constructors

      public DataGridContext(DataGrid dataGrid)
        {
        _dataGrid = dataGrid;
        _columns = new ChangeableValue(ColumnsChanged);
        _items = new ChangeableValue(ItemsChanged);
        _horizontalOffset = new DataGridHorizontalOffset(dataGrid);
        }

      #endregion

      #region Properties

      /// <summary>
      /// False until the grid's first Loaded; while it is false AddColumns adds nothing, so columns
      /// set before loading appear only when OnGridLoaded runs.
      /// </summary>
      public bool Loaded { get; set; }

      #endregion

      #region Methods

      /// <summary>
      /// Order matters: listeners move to the new collections first, then all dynamic columns are
      /// removed, then an IList of columns is added back in full, so a rebind does not stack new
      /// columns on top of old ones.
      /// </summary>
      public void SetSources(INotifyCollectionChanged columns, INotifyCollectionChanged items)
        {
        _columns.SetValue(columns);
        _items.SetValue(items);

        RemoveAllDynamicColumns();
        if (columns is IList columnList) AddColumns(columnList);
        }

      public void RestoreHorizontalOffsetWhenIdle()
        {
        _horizontalOffset.Store();
        _horizontalOffset.RestoreWhenIdle();
        }

      /// <summary>
      /// Mirrors changes of the column collection onto the grid's columns; Replace actions make no
      /// change here.
      /// </summary>
      private void ColumnsChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
        if (args == null || _dataGrid == null) return;

        switch (args.Action)
          {
          case NotifyCollectionChangedAction.Remove:
            if (args.OldItems != null) RemoveColumns(args.OldItems);
            break;
          case NotifyCollectionChangedAction.Reset:
            // Reset only removes; columns still in the collection are not added back by this
            // handler.
            RemoveAllDynamicColumns();
            break;
          case NotifyCollectionChangedAction.Add:
            if (args.NewItems != null) AddColumns(args.NewItems);
            break;
          case NotifyCollectionChangedAction.Move:
            // Collection indices are used directly as grid column indices, so the move lands
            // correctly only while grid columns line up one to one with the collection.
            MoveColumn(args.OldStartingIndex, args.NewStartingIndex);
            break;
          }
        }

      /// <summary>
      /// Only Remove and Reset on the item collection are handled; Add and Move change nothing
      /// here.
      /// </summary>
      private void ItemsChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
        if (args == null || _dataGrid == null) return;

        switch (args.Action)
          {
          case NotifyCollectionChangedAction.Remove:
            if (args.OldItems != null) RemoveMappingByRow(args.OldItems);
            // Subtracts one per Remove event, however many items that event carries.
            _rowCounter--;
            break;
          case NotifyCollectionChangedAction.Reset:
            GetMappedValues(_dataGrid)?.RemoveAll();
            _rowCounter = 0;
            break;
          }
        }

      /// <summary>
      /// Detaches both listeners and releases the grid; the caller also clears the context from the
      /// grid, so a later binding creates a fresh one.
      /// </summary>
      public void Dispose()
        {
        _columns.SetValue(null);
        _items.SetValue(null);
        _dataGrid = null;
        }

      /// <summary>
      /// Builds one DynamicDataGridTemplateColumn per item and inserts it at that item's position
      /// in the bound column collection, so grid order follows collection order.
      /// </summary>
      internal void AddColumns(IEnumerable columns)
        {
        if (!Loaded) return;

        // Read from the attached property rather than from the items passed in, so each index is
        // the item's place in the whole collection. For example, the collection [A, B, C] with
        // only B new gives index 1, between the existing A and C.
        var currentColumns = GetDynamicDataGridColumns(_dataGrid).Cast<object>().ToList();
        var mappedValues = GetMappedValues(_dataGrid);

        foreach (var newColumn in from object column in columns
                                  select new DynamicDataGridTemplateColumn
                                  {
                                    Header = column,
                                    HeaderTemplate = GetHeaderTemplate(_dataGrid),
                                    HeaderTemplateSelector = GetHeaderTemplateSelector(_dataGrid),
                                    CellTemplate = GetDynamicDataGridCellTemplate(_dataGrid),
                                    CellEditingTemplate = GetDynamicDataGridCellEditingTemplate(_dataGrid),
                                    MappedValueHandler = mappedValues,
                                    IsReadOnly = IsReadOnly(column)
                                  })
          {
          var rowStyle = GetCellStyle(_dataGrid);
          if (rowStyle != null)
            newColumn.CellStyle = rowStyle;

          var headerStyle = GetHeaderStyle(_dataGrid);
          if (headerStyle != null)
            newColumn.HeaderStyle = headerStyle;

          // Gives the column a non-empty sort path, which a DataGrid requires before it lets users
          // sort a template column.
          if (_dataGrid.CanUserSortColumns)
            newColumn.SortMemberPath = "JustAStringToActivateSorting";

          _dataGrid.Columns.Insert(currentColumns.IndexOf(newColumn.Header), newColumn);
          }
        }

      /// <summary>
      /// Reads a public IsReadOnly property of the column item by reflection; a type without one
      /// gives false, and the property's value must be a bool for the cast to succeed.
      /// </summary>
      private static bool IsReadOnly(object column)
        {
        PropertyInfo isReadOnly = column.GetType().GetProperty("IsReadOnly");
        return isReadOnly != null && (bool)isReadOnly.GetValue(column);
        }

      private void MoveColumn(int oldIndex, int newindex)
        {
        var column = _dataGrid.Columns[oldIndex];
        _dataGrid.Columns.RemoveAt(oldIndex);
        _dataGrid.Columns.Insert(newindex, column);
        }

      /// <summary>
      /// Single requires each removed item to match exactly one grid column by header equality; no
      /// match or several matches throw.
      /// </summary>
      private void RemoveColumns(IEnumerable columns)
        {
        var mappedValues = GetMappedValues(_dataGrid);
        foreach (var column in columns)
          {
          var dataGridColumn =
            _dataGrid.Columns.Single(x => object.Equals(x.Header, column));

          mappedValues?.RemoveByColumn(column);
          _dataGrid.Columns.Remove(dataGridColumn);
          }
        }

      /// <summary>
      /// Removes only DynamicDataGridTemplateColumn instances, leaving other columns on the grid in
      /// place. For example, three dynamic columns on their own are cleared in one call, while
      /// three dynamic columns plus one other are removed one at a time so the other one stays.
      /// </summary>
      private void RemoveAllDynamicColumns()
        {
        var mappedValue = GetMappedValues(_dataGrid);
        var allColumns = _dataGrid.Columns.Where(col => col is DynamicDataGridTemplateColumn).ToList();
        bool removeAll = (allColumns.Count == _dataGrid.Columns.Count);
        if (removeAll) _dataGrid.Columns.Clear();

        foreach (var column in allColumns)
          {
          if (!removeAll) _dataGrid.Columns.Remove(column);
          mappedValue?.RemoveByColumn(column);
          }
        }

      private void RemoveMappingByRow(IEnumerable rows)
        {
        var mappedValue = GetMappedValues(_dataGrid);
        foreach (var row in rows)
          mappedValue?.RemoveByRow(row);
        }
      #endregion

      /// <summary>
      /// Holds one observed collection at a time and forwards its change events to the given
      /// handler through CollectionChangedEventManager, so the collection keeps no strong reference
      /// to the listener.
      /// </summary>
      private class ChangeableValue : IWeakEventListener
        {
        #region Fields

        private readonly NotifyCollectionChangedEventHandler _changeListener;
        private INotifyCollectionChanged _value;

        #endregion

        #region Constructors

        public ChangeableValue(NotifyCollectionChangedEventHandler changeListener)
          {
          _changeListener = changeListener;
          }

        #endregion

        #region Methods

        /// <summary>
        /// Detaches from the previous collection before attaching to the new one, so a swap does
        /// not leave events flowing from both; null just detaches.
        /// </summary>
        public void SetValue(INotifyCollectionChanged newValue)
          {
          if (_value != null)
            CollectionChangedEventManager.RemoveListener(_value, this);

          _value = newValue;
          if (_value != null)
            CollectionChangedEventManager.AddListener(_value, this);
          }

        /// <summary>
        /// Returns false for anything other than collection-change arguments, so the weak-event
        /// manager sees that event as unhandled.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
          {
          var args = e as NotifyCollectionChangedEventArgs;
          if (args == null) return false;

          _changeListener(sender, args);
          return true;
          }
        #endregion
        }
      }
    }
  }
