/*
 * Places children in equal cells, row by row, taking as many per row as whole ItemWidths fit in
 * the width. Measure and arrange both use ItemsPerRow, so the desired size and the placement
 * agree. When minimized, only the first row takes space and later children get an empty rectangle.
 * Changing any of the three properties triggers a new measure.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Solrato.Platform20.Common.Resources.Controls
{
    /// <summary>
    /// Lays its items out left to right in rows of equal ItemWidth x ItemHeight cells, wrapping at
    /// the available width; when minimized only the first row is shown. The size properties are
    /// inherited, so an owner further up the tree (AddOwner) can set them for the panel.
    /// </summary>
    public class WrapPanelVirtualizingSameSize : Panel
    {
        /// <summary>
        /// The default is 100; Inherits lets a value set on an ancestor reach the panel.
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty = DependencyProperty.Register(
            "ItemWidth", typeof(int), typeof(WrapPanelVirtualizingSameSize),
            new FrameworkPropertyMetadata(100, FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty ItemHeightProperty = DependencyProperty.Register(
            "ItemHeight", typeof(int), typeof(WrapPanelVirtualizingSameSize),
            new FrameworkPropertyMetadata(100, FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty IsMinimizedProperty = DependencyProperty.Register(
            "IsMinimized", typeof(bool), typeof(WrapPanelVirtualizingSameSize),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsMeasure));

        public int ItemWidth
        {
            get { return (int)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        public int ItemHeight
        {
            get { return (int)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        public bool IsMinimized
        {
            get { return (bool)GetValue(IsMinimizedProperty); }
            set { SetValue(IsMinimizedProperty, value); }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            var count = InternalChildren.Count;
            foreach (UIElement child in InternalChildren)
            {
                // Every child gets exactly one cell, whatever it asks for.
                child.Measure(new Size(ItemWidth, ItemHeight));
            }

            // Example: 7 children, width 250 and ItemWidth 100 give 2 per row and 4 rows, a
            // desired size of 200 x 400. When minimized this becomes 200 x 100. With no children
            // the size is zero.
            var perRow = ItemsPerRow(availableSize.Width, count);
            var rows = count == 0 ? 0 : IsMinimized ? 1 : (count + perRow - 1) / perRow;
            return new Size(Math.Min(count, perRow) * ItemWidth, rows * ItemHeight);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var perRow = ItemsPerRow(finalSize.Width, InternalChildren.Count);
            for (var i = 0; i < InternalChildren.Count; i++)
            {
                var row = i / perRow;
                // Children after the first row get a zero-size rectangle at the origin while
                // minimized, so they stay in the tree but show nothing.
                InternalChildren[i].Arrange(IsMinimized && row > 0
                    ? new Rect()
                    : new Rect((i % perRow) * ItemWidth, row * ItemHeight, ItemWidth, ItemHeight));
            }

            return finalSize;
        }

        private int ItemsPerRow(double width, int count)
        {
            // An unbounded width puts all children in one row. Math.Max keeps perRow at least 1
            // when there are no children.
            if (double.IsInfinity(width))
            {
                return Math.Max(1, count);
            }

            // ItemWidth below 1 is divided as 1. A width narrower than one cell still gives one
            // per row, so the division in the callers never meets zero.
            return Math.Max(1, (int)(width / Math.Max(1, ItemWidth)));
        }
    }
}
