/*
 * Keeps the selected item of a ListBox in view by scrolling to it after each selection change.
 */
using System;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Insight.Server.Config
{
    public class ListBoxScrollIntoViewBehaviour : Behavior<ListBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.SelectionChanged += AssociatedObject_SelectionChanged;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.SelectionChanged -= AssociatedObject_SelectionChanged;

            base.OnDetaching();
        }

        private static void AssociatedObject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox listBox = sender as ListBox;
            if (listBox?.SelectedItem == null)
            {
                return;
            }

            // Runs at ContextIdle, after pending layout work, so newly added items have
            // containers. UpdateLayout forces a final measure, and SelectedItem is checked again
            // because the selection may have been cleared before the action runs.
            Action action = () =>
            {
                listBox.UpdateLayout();
                if (listBox.SelectedItem != null)
                {
                    listBox.ScrollIntoView(listBox.SelectedItem);
                }
            };
            listBox.Dispatcher.BeginInvoke(action, DispatcherPriority.ContextIdle);
        }
    }
}
