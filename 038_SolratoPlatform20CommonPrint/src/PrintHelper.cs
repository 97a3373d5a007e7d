/*
 * Static helper that searches a WPF visual tree for the first descendant of a requested type; the
 * private constructor blocks instances.
 */
using System.Windows;
using System.Windows.Media;

namespace Solrato.Platform20.Common.Print
{
    internal class PrintHelper
    {
        private PrintHelper()
        {
        }

        /// <summary>
        /// Searches depth-first, testing each child before its subtree and moving to the next
        /// sibling only when nothing was found deeper. Returns null for a null parent or no match,
        /// and never tests the parent itself.
        /// </summary>
        internal static DependencyObject FindChild<T>(DependencyObject parent)
            where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }

            DependencyObject obj = null;

            int c = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < c; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child as T == null)
                {
                    obj = FindChild<T>(child);
                    if (obj != null)
                    {
                        break;
                    }
                }
                else
                {
                    obj = child;
                    break;
                }
            }

            return obj;
        }
    }
}
