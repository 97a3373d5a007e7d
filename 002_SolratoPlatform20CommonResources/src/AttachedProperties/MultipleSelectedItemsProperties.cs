/*
 * Mirrors a Selector's own selected items both ways with an IList held in the SelectedItems
 * attached property, and optionally scrolls to newly selected items. When SelectedItems first
 * becomes non-null, the control's SelectionChanged is hooked: user selections are then copied out
 * as a fresh ObservableCollection, and lists assigned later are applied to the control by a diff
 * or a full reset. One static _updating flag, shared by every control using these properties,
 * stops each direction from re-entering the other. Scrolling is deferred to the dispatcher, and
 * only DataGrid and ListView are scrolled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Solrato.Platform20.Common.Resources.AttachedProperties
{
    public static class MultipleSelectedItemsProperties
    {
        /// <summary>
        /// ItemsSource is forwarded to the Selector's own ItemsSource while _updating is set, so
        /// selection changes raised while the items are replaced are not copied out.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.RegisterAttached("ItemsSource",
                typeof(IEnumerable),
                typeof(MultipleSelectedItemsProperties),
                new PropertyMetadata(null, ItemsSourcePropertyChanged));
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.RegisterAttached("SelectedItems",
                typeof(IList),
                typeof(MultipleSelectedItemsProperties),
                new FrameworkPropertyMetadata(null,
                    OnSelectedItemsChanged));

        /// <summary>
        /// Defaults to true; when false, changes to SelectedItems do not scroll, but
        /// ScrollIntoViewItem still does.
        /// </summary>
        public static readonly DependencyProperty ScrollIntoViewOnSelectionProperty =
            DependencyProperty.RegisterAttached("ScrollIntoViewOnSelection",
                typeof(bool),
                typeof(MultipleSelectedItemsProperties),
                new PropertyMetadata(true));

        /// <summary>
        /// Works as a trigger: setting an item scrolls to it and the value is reset to null at
        /// once, so the same item can be requested again.
        /// </summary>
        public static readonly DependencyProperty ScrollIntoViewItemProperty =
            DependencyProperty.RegisterAttached("ScrollIntoViewItem", typeof(object),
                typeof(MultipleSelectedItemsProperties),
                new FrameworkPropertyMetadata(null, OnScrollIntoViewItemChanged));

        /// <summary>
        /// While this is true on a control, its SelectionChanged events are not copied out to
        /// SelectedItems.
        /// </summary>
        public static readonly DependencyProperty IsRefreshingSelectedItemsProperty =
            DependencyProperty.RegisterAttached("IsRefreshingSelectedItems",
                typeof(bool),
                typeof(MultipleSelectedItemsProperties),
                new PropertyMetadata(false));
        /// <summary>
        /// Static, so it is shared by all controls using these properties rather than kept per
        /// control.
        /// </summary>
        private static bool _updating = false;

        public static IEnumerable GetItemsSource(DependencyObject element)
        {
            return (IEnumerable)element.GetValue(ItemsSourceProperty);
        }

        public static void SetItemsSource(DependencyObject element, IEnumerable value)
        {
            element.SetValue(ItemsSourceProperty, value);
        }

        public static IList GetSelectedItems(DependencyObject dependencyObject)
        {
            return (IList)dependencyObject.GetValue(SelectedItemsProperty);
        }
        public static void SetSelectedItems(DependencyObject dependencyObject, IList value)
        {
            dependencyObject.SetValue(SelectedItemsProperty, value);
        }

        public static bool GetScrollIntoViewOnSelection(UIElement element)
        {
            return (bool)element.GetValue(ScrollIntoViewOnSelectionProperty);
        }

        public static void SetScrollIntoViewOnSelection(UIElement element, bool value)
        {
            element.SetValue(ScrollIntoViewOnSelectionProperty, value);
        }

        public static void SetScrollIntoViewItem(UIElement element, object value)
        {
            element.SetValue(ScrollIntoViewItemProperty, value);
        }

        private static bool GetIsRefreshingSelectedItemsProperty(object element)
        {
            var depObject = element as DependencyObject;
            // Returns false for a sender that is not a DependencyObject.
            return depObject != null && (bool)depObject.GetValue(IsRefreshingSelectedItemsProperty);
        }

        private static void ItemsSourcePropertyChanged(DependencyObject element,
       DependencyPropertyChangedEventArgs e)
        {
            var multiSelector = element as Selector;
            if (multiSelector == null)
            {
                return;
            }
            _updating = true;
            try
            {
                multiSelector.ItemsSource = e.NewValue as IEnumerable;
            }
            finally
            {
                _updating = false;
            }
        }

        private static void OnSelectedItemsChanged(DependencyObject element,
        DependencyPropertyChangedEventArgs e)
        {
            if (_updating)
            {
                return;
            }

            try
            {
                _updating = true;

                var multiSelector = (Selector)element;

                // First non-null assignment: hook SelectionChanged, apply the list and scroll to
                // its first item, since there is no previous list to diff against.
                if (e.NewValue != null && e.OldValue == null)
                {
                    multiSelector.SelectionChanged += UpdateSourceItems;
                    UpdateComponentItems(multiSelector, e);
                    var newValue = FindFirstNewSelectedValue(e);
                    ScrollIntoView(newValue, multiSelector);
                    return;
                }

                // Setting null after a list only unhooks SelectionChanged; the control's own
                // selection is left as it is.
                if (e.NewValue == null && e.OldValue != null)
                {
                    multiSelector.SelectionChanged -= UpdateSourceItems;
                }

                // Replacing one list with another re-applies it and scrolls to the first item that
                // was not in the old list.
                if (e.NewValue != null)
                {
                    UpdateComponentItems(multiSelector, e);
                    var newValue = FindFirstNewlySelectedValue(e);
                    ScrollIntoView(newValue, multiSelector);
                }
            }
            finally
            {
                _updating = false;
            }
        }

        private static void OnScrollIntoViewItemChanged(DependencyObject element,
DependencyPropertyChangedEventArgs e)
        {
            if (_updating)
            {
                return;
            }

            try
            {
                _updating = true;

                var selector = (Selector)element;

                if (e.NewValue == null)
                {
                    return;
                }
                // Set value as quickly as possible to minimize change of causing endless loop
                ScrollIntoViewItem(e.NewValue, selector);
                // Resetting to null re-enters this callback, which returns at once because
                // _updating is still true.
                SetScrollIntoViewItem(selector, null);
            }
            finally
            {
                _updating = false;
            }
        }

        private static void ScrollIntoView(object newValue, Selector selector)
        {
            if (newValue == null || !GetScrollIntoViewOnSelection(selector))
            {
                return;
            }
            ScrollIntoViewItem(newValue, selector);
        }

        /// <summary>
        /// Scroll the grid to display the item.
        /// </summary>
        /// <param name="newValue">The value to be displayed.</param>
        /// <param name="selector"></param>
        private static void ScrollIntoViewItem(object newValue, Selector selector)
        {
            // do it on dispatcher, our items might not be updated yet
            selector.Dispatcher.InvokeAsync(() =>
            {
                // UpdateLayout runs first so that containers for items added in the same change
                // exist before scrolling; other Selector types are not scrolled.
                selector.UpdateLayout();
                if (selector is DataGrid dataGrid)
                {
                    dataGrid.ScrollIntoView(newValue);
                }
                else if (selector is ListView listView)
                {
                    listView.ScrollIntoView(newValue);
                }
            });
        }

        private static object FindFirstNewlySelectedValue(DependencyPropertyChangedEventArgs e)
        {
            var oldValues = e.OldValue as IList;
            var newValues = (e.NewValue as IList)?.Cast<object>();
            if (oldValues != null)
            {
                // Example: old [A, B] and new [B, C, D] give C; if nothing is new, or the new
                // value is not an IList, the result is null and nothing scrolls.
                return newValues?.FirstOrDefault(v => !oldValues.Contains(v));
            }
            return newValues?.FirstOrDefault();
        }

        private static object FindFirstNewSelectedValue(DependencyPropertyChangedEventArgs e)
        {
            var newValues = (e.NewValue as IList)?.Cast<object>();
            return newValues?.FirstOrDefault();
        }


        private static void UpdateComponentItems(Selector element,
                       DependencyPropertyChangedEventArgs e)
        {
            var current = SelectedItems(element);

            // Both sides are copied into queues before diffing, so the edits made to current below
            // do not change the comparison.
            var existingItemsQueue = new Queue<object>(current.OfType<object>());
            var selectedItemsQueue = new Queue<object>(((IEnumerable)e.NewValue).OfType<object>());

            var added = GetAddedItems(existingItemsQueue, selectedItemsQueue);
            var removed = GetRemovedItems(existingItemsQueue, selectedItemsQueue);
            // Incremental edits are used while their count is no more than the new selection's
            // size; otherwise the list is cleared and refilled. Example: current [A, B, C], new
            // [B, C, D]: 1 removal + 1 addition = 2 < 4, so A is removed and D added. Current [A,
            // B], new [C]: 3 is not < 2, so the list is cleared and C added.
            if (removed.Count + added.Count < selectedItemsQueue.Count + 1)
            {
                foreach (var item in removed)
                {
                    current.Remove(item);
                }
                foreach (var item in added)
                {
                    current.Add(item);
                }
            }
            else
            {
                current.Clear();
                foreach (var item in selectedItemsQueue)
                {
                    current.Add(item);
                }
            }
        }

        private static List<object> GetAddedItems(IEnumerable<object> current, IEnumerable<object> newSelection)
        {
            // Except is a set operation: duplicates appear once, in the order of the first
            // sequence.
            return newSelection.Except(current).ToList();
        }

        private static List<object> GetRemovedItems(IEnumerable<object> current, IEnumerable<object> newSelection)
        {
            return current.Except(newSelection).ToList();
        }

        private static void UpdateSourceItems(object element, EventArgs e)
        {
            // Skipped while this code is itself changing the selection, or while the control's
            // IsRefreshingSelectedItems flag is true.
            if (_updating || GetIsRefreshingSelectedItemsProperty(element))
            {
                return;
            }

            var selector = element as Selector;
            // A control with no items does not copy its selection out, so emptying the items does
            // not overwrite SelectedItems with an empty list.
            if (selector != null && selector.Items.Count == 0)
            {
                return;
            }
            // A new collection is pushed each time instead of editing the bound list; this reaches
            // OnSelectedItemsChanged, whose diff against the control finds nothing to change and
            // which may scroll to the first newly selected item.
            SetSelectedItems((DependencyObject)element, new ObservableCollection<object>(SelectedItems(selector).Cast<object>()));
        }

        private static IList SelectedItems(Selector sender)
        {
            // MultiSelector types such as DataGrid, and ListBox including ListView, are supported;
            // any other Selector raises ArgumentException.
            if (sender is MultiSelector multiSelector)
            {
                return multiSelector.SelectedItems;
            }
            if (sender is ListBox listbox)
            {
                return listbox.SelectedItems;
            }
            throw new ArgumentException("Multiselect not implemented for " + sender?.GetType());
        }
    }
}
