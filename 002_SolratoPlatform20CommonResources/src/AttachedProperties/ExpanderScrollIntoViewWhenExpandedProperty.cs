/*
 * Makes an Expander bring itself into view as soon as it is expanded, while its
 * ScrollIntoViewWhenExpanded attached flag is true.
 */
using System.Windows;
using System.Windows.Controls;

namespace Solrato.Platform20.Common.Resources.AttachedProperties
{
    /// <summary>
    ///     This property helps to scroll into view the items after they are expanded in a
    ///     treeview shown in an ItemsControl.
    /// </summary>
    public static class ExpanderScrollIntoViewWhenExpandedProperty
    {
        public static readonly DependencyProperty ScrollIntoViewWhenExpandedProperty =
            DependencyProperty.RegisterAttached("ScrollIntoViewWhenExpanded",
                                                typeof (bool),
                                                typeof (ExpanderScrollIntoViewWhenExpandedProperty),
                                                new PropertyMetadata(false, OnScrollIntoViewWhenExpandedChanged));

        public static bool GetScrollIntoViewWhenExpanded(DependencyObject obj)
        {
            return (bool) obj.GetValue(ScrollIntoViewWhenExpandedProperty);
        }

        public static void SetScrollIntoViewWhenExpanded(DependencyObject obj, bool value)
        {
            obj.SetValue(ScrollIntoViewWhenExpandedProperty, value);
        }

        private static void OnScrollIntoViewWhenExpandedChanged(DependencyObject d,
                                                                DependencyPropertyChangedEventArgs e)
        {
            // Objects other than Expander are ignored, so the flag has no effect on them.
            if (!(d is Expander)) {
				return;
			}
			var expander = (Expander)d;
			// Turning the flag on attaches the static ExpanderExpanded handler and turning it off
			// removes it; since the callback fires only on a real value change, the handler is not
			// attached twice.
			if (e.NewValue.Equals(true))
			{
				expander.Expanded += ExpanderExpanded;
			}
			else
			{
				expander.Expanded -= ExpanderExpanded;
			}
        }

        private static void ExpanderExpanded(object sender, RoutedEventArgs e)
        {
            var expander = sender as Expander;
            if (expander != null)
            {
                // BringIntoView raises a request that an enclosing ScrollViewer handles by
                // scrolling until the expander is visible.
                expander.BringIntoView();
            }
        }
    }
}
