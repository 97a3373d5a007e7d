/*
 * Provides an attached ItemsSource that is forwarded to a Selector's own ItemsSource. While the
 * items are swapped, the SelectedItem and SelectedValue bindings are detached and then reattached,
 * so selection changes caused by the swap do not go through those bindings. With
 * SkipEqualElements, a new list whose elements equal the old ones is not applied at all.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Solrato.Platform20.Common.Resources.AttachedProperties
{
  public static class ComboBoxNicerItemsSourceProperty
  {
    public static readonly DependencyProperty ItemsSourceProperty =
      DependencyProperty.RegisterAttached(
        "ItemsSource",
        typeof(IEnumerable),
        typeof(ComboBoxNicerItemsSourceProperty),
        new PropertyMetadata(null, ItemsSourcePropertyChanged)
      );

    /// <summary>
    /// Sets the items source that is applied to the combo box.
    /// </summary>
    public static void SetItemsSource(DependencyObject element, IEnumerable? value)
    {
      element.SetValue(ItemsSourceProperty, value);
    }

    public static IEnumerable GetItemsSource(DependencyObject element)
    {
      return (IEnumerable)element.GetValue(ItemsSourceProperty);
    }

    public static readonly DependencyProperty SkipEqualElementsProperty =
      DependencyProperty.RegisterAttached(
        "SkipEqualElements",
        typeof(bool),
        typeof(ComboBoxNicerItemsSourceProperty),
        new FrameworkPropertyMetadata(false)
      );

    public static void SetSkipEqualElements(DependencyObject element, bool value)
    {
      element.SetValue(SkipEqualElementsProperty, value);
    }

    public static bool GetSkipEqualElements(DependencyObject element)
    {
      return (bool)element.GetValue(SkipEqualElementsProperty);
    }

    private static void ItemsSourcePropertyChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
    {
      IEnumerable? values;

      // With SkipEqualElements, an element-wise equal new list leaves ItemsSource alone; null
      // counts as an empty list.
      if (GetSkipEqualElements(element))
      {
        // Both sides are copied into lists, so SequenceEqual compares element by element with
        // Equals. For example, an old [1, 2] and a different list instance holding [1, 2] count as
        // equal, and the handler returns before touching the control.
        var newEnumerable = ((e.NewValue as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>()).ToList();
        var oldEnumerable = ((e.OldValue as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>()).ToList();

        if (oldEnumerable.SequenceEqual(newEnumerable))
        {
          return;
        }

        values = e.NewValue as IEnumerable;
      }
      else
      {
        values = e.NewValue as IEnumerable;
      }

      // Targets that are not Selectors are ignored, but only after the SkipEqualElements
      // comparison has run.
      if (element is not Selector combobox)
      {
        return;
      }

      // Both bindings must be cleared before ItemsSource is assigned. Otherwise any selection
      // reset during the swap would be written back to their sources.
      var selectedItemBinding = UnBind(combobox, Selector.SelectedItemProperty);
      var selectedValueBinding = UnBind(combobox, Selector.SelectedValueProperty);

      try
      {
        combobox.ItemsSource = values;
      }
      finally
      {
        // This runs in finally, so the bindings are restored even if the assignment throws.
        // Reapplying a binding makes it take its value from the source again, against the new
        // items.
        ReBind(selectedItemBinding, combobox, Selector.SelectedItemProperty);
        ReBind(selectedValueBinding, combobox, Selector.SelectedValueProperty);
      }
    }

    /// <summary>
    /// Returns the removed binding so ReBind can reapply that same object. When nothing is bound it
    /// returns null, and ReBind then does nothing.
    /// </summary>
    private static Binding? UnBind(DependencyObject selector, DependencyProperty selectedItemProperty)
    {
      var binding = BindingOperations.GetBinding(selector, selectedItemProperty);

      if (binding == null)
      {
        return null;
      }

      BindingOperations.ClearBinding(selector, selectedItemProperty);

      return binding;
    }

    private static void ReBind(BindingBase? binding, DependencyObject selector, DependencyProperty selectedItemProperty)
    {
      if (binding != null)
      {
        BindingOperations.SetBinding(selector, selectedItemProperty, binding);
      }
    }
  }
}
