using System.Windows;
using System.Windows.Media;

namespace Solrato.Platform20.Common.Resources.Helpers
{
    /// <summary>
    /// Searches up and down the visual tree.
    /// </summary>
    public static class VisualTreeHelperExtended
    {
        /// <summary>
        /// Depth-first search for the first descendant of type T; null if there is none.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var match = child as T ?? FindChild<T>(child);
                if (match != null)
                {
                    return match;
                }
            }

            return null;
        }

        public static T FindChildOfType<T>(this DependencyObject parent) where T : DependencyObject
        {
            return FindChild<T>(parent);
        }

        /// <summary>
        /// Walks up the visual tree to the nearest ancestor of type T; null if there is none.
        /// </summary>
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            var parent = child == null ? null : VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            return parent as T;
        }
    }
}
