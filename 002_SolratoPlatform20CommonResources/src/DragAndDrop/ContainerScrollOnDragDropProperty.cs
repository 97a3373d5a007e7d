/*
 * Adds an attached boolean property that, once set to true on a FrameworkElement, scrolls the
 * first ScrollViewer found in that element's visual tree while something is dragged near the
 * element's top or bottom edge. Changing the property adds or removes a PreviewDragOver handler.
 * Each drag-over event then searches for the ScrollViewer again and nudges its vertical offset, so
 * no state is kept between events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Solrato.Platform20.Common.Resources.DragAndDrop
{
    public static class ContainerScrollOnDragDropProperty
    {
        /// <summary>
        /// Defaults to false, so scrolling stays off until the property is set to true; the change
        /// callback runs when the effective value changes.
        /// </summary>
        public static readonly DependencyProperty ScrollOnDragDropProperty =
            DependencyProperty.RegisterAttached("ScrollOnDragDrop", typeof(bool), typeof(ContainerScrollOnDragDropProperty), new PropertyMetadata(false, HandleScrollOnDragDropChanged));

        public static bool GetScrollOnDragDrop(DependencyObject element)
        {
            if (element is null)
                throw new ArgumentNullException(nameof(element));

            return (bool)element.GetValue(ScrollOnDragDropProperty);
        }

        public static void SetScrollOnDragDrop(DependencyObject element, bool value)
        {
            if (element is null)
                throw new ArgumentNullException(nameof(element));

            element.SetValue(ScrollOnDragDropProperty, value);
        }

        private static void HandleScrollOnDragDropChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var element = dependencyObject as FrameworkElement;
            if (element is null)
                return;

            // The handler is removed first and added back only for true, so toggling the property
            // leaves at most one subscription.
            element.PreviewDragOver -= OnContainerPreviewDragOver;

            var enableScrollOnDragDrop = true.Equals(e.NewValue);
            if (enableScrollOnDragDrop)
            {
                element.PreviewDragOver += OnContainerPreviewDragOver;
            }
        }

        private static void OnContainerPreviewDragOver(object sender, DragEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element is null)
                return;

            var scrollViewer = GetFirstVisualChild<ScrollViewer>(element);
            if (scrollViewer is null)
                return;

            // Example: with ActualHeight 300, a pointer at Y 10 lies in the top 15-unit band and
            // scrolls up by 3, a pointer at Y 290 lies past 285 and scrolls down by 3, and
            // anything in between leaves the offset alone. Each event moves the offset by at most
            // 3, so the scroll speed follows how often drag-over events arrive.
            var position = e.GetPosition(element).Y;
            if (position < 15)
            {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - 3);
            }
            else if (position > element.ActualHeight - 15)
            {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + 3);
            }
        }

        /// <summary>
        /// Depth-first search: returns the element itself if it is already a T, otherwise the first
        /// T met while walking the children in order, going down into each child before trying its
        /// next sibling. Returns null for null input or when no T exists.
        /// </summary>
        private static T GetFirstVisualChild<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj is null)
                return null;

            if (depObj is T target)
                return target;
            
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                var child = VisualTreeHelper.GetChild(depObj, i);
                if (child is T foundElement)
                    return foundElement;
                
                var result = GetFirstVisualChild<T>(child);
                if (result != null)
                    return result;
            }

            return null;
        }
    }
}
