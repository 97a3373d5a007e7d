/*
 * Scrolls the attached ItemsControl to show ItemToShow whenever that property changes. The work is
 * queued on the dispatcher at Loaded priority. If ScrollRightOnLastItem is set and the item is the
 * last one, the nearest ancestor ScrollViewer is scrolled fully right. Otherwise the item's
 * generated container is brought into view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
  public class ItemsControlScrollIntoViewBehavior : Behavior<ItemsControl>
  {
    public static readonly DependencyProperty ItemToShowProperty =
      DependencyProperty.Register(
        nameof(ItemToShow),
        typeof(object),
        typeof(ItemsControlScrollIntoViewBehavior),
        new PropertyMetadata(null, OnSelectedItemChanged));

    public object ItemToShow
    {
      get => GetValue(ItemToShowProperty);
      set => SetValue(ItemToShowProperty, value);
    }

    public static readonly DependencyProperty ScrollRightOnLastItemProperty =
      DependencyProperty.Register(
        nameof(ScrollRightOnLastItem),
        typeof(bool),
        typeof(ItemsControlScrollIntoViewBehavior),
        new PropertyMetadata(false));

    public bool ScrollRightOnLastItem
    {
      get => (bool)GetValue(ScrollRightOnLastItemProperty);
      set => SetValue(ScrollRightOnLastItemProperty, value);
    }

    /// <summary>
    /// This fires for every new value, including null. A null value is filtered out when the queued
    /// work runs.
    /// </summary>
    private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      (d as ItemsControlScrollIntoViewBehavior)?.ScrollIntoView();
    }

    private void ScrollIntoView()
    {
      // Loaded priority lets the scroll run after layout, when item containers exist. If the
      // behavior is not attached, no work is queued.
      AssociatedObject?.Dispatcher.InvokeAsync(
          () =>
          {
            // These are checked again here because both values can change before the queued work
            // runs.
            if (ItemToShow == null || AssociatedObject == null)
            {
              return;
            }

            if (ScrollRightOnLastItem)
            {
              var scrollviewer = FindParentOfType<ScrollViewer>(AssociatedObject!);
              // For example, with 5 items and the item at index 4, the view scrolls right. With no
              // items, IndexOf gives -1 and Count - 1 is also -1, so this branch is taken too.
              if (scrollviewer != null &&
                  AssociatedObject!.Items.IndexOf(ItemToShow) ==
                  AssociatedObject.Items.Count - 1)
              {
                scrollviewer.ScrollToHorizontalOffset(scrollviewer.ExtentWidth);
                return;
              }
            }

            // ContainerFromItem gives null when no container has been generated for the item, and
            // then nothing scrolls.
            var container =
              AssociatedObject!.ItemContainerGenerator.ContainerFromItem(ItemToShow);

            var element = container as FrameworkElement;

            element?.BringIntoView();
          },
          DispatcherPriority.Loaded);
    }

    /// <summary>
    /// Walks up the visual parents recursively, without testing obj itself. It returns the nearest
    /// ancestor of type T, or null once the root is passed.
    /// </summary>
    private static T? FindParentOfType<T>(DependencyObject obj)
      where T : DependencyObject
    {
      if (obj == null)
      {
        return null;
      }

      var parent = VisualTreeHelper.GetParent(obj);

      if (parent == null)
      {
        return null;
      }

      if (parent is T parentAsT)
      {
        return parentAsT;
      }

      return FindParentOfType<T>(parent!);
    }
  }
}
