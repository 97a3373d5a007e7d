/*
 * Lays out child elements in rows of equal-width cells, wrapping to a new row when the next cell
 * would pass the available width. MeasureOverride finds the widest visible child and stores it in
 * desiredMaxChildWidth; ArrangeOverride reads that field, so it relies on a measure pass having
 * run first. Each row is as tall as its tallest child, and collapsed children take no cell.
 */
namespace Mimera.GALSATIX.Chart.Resources
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    internal class WrapUniformGridPanel : Panel
    {
        /// <summary>
        /// Cell width shared by every visible child, set by the most recent measure pass.
        /// </summary>
        private double desiredMaxChildWidth;

        /// <summary>
        /// Initializes a new instance of the <see cref="WrapUniformGridPanel"/> class.
        /// </summary>
        public WrapUniformGridPanel()
        {
            // The panel centres itself within the width its parent gives it.
            this.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
        }

        /// <summary>
        /// Controls the Measure Layout pass of the <see cref="WrapUniformGridPanel"/> class.
        /// </summary>
        /// <param name="availableSize">The available size.</param>
        /// <returns>
        /// The <see cref="Size"/>
        /// </returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            var infiniteSize = new Size(double.PositiveInfinity, double.PositiveInfinity);
            double maxWidth = 0;
            double usedWidth = 0;
            double usedHeight = 0;
            double lineHeight = 0;
            int visibleChildrenCount = 0;
            foreach(UIElement currentChild in this.Children)
            {
                if(currentChild.Visibility == Visibility.Collapsed)
                    continue;
                // Children are measured with unlimited space so DesiredSize reports their natural
                // size, which sets the uniform cell width.
                currentChild.Measure(infiniteSize);
                maxWidth = Math.Max(maxWidth, currentChild.DesiredSize.Width);
                visibleChildrenCount++;
            }
            this.desiredMaxChildWidth = maxWidth;
            foreach(UIElement currentChild in this.Children)
            {
                if(currentChild.Visibility == Visibility.Collapsed)
                    continue;
                // Runs the same wrapping that ArrangeOverride does: with cells 30 wide and 100
                // available, three fit (90) and the fourth starts a new row.
                if(usedWidth + maxWidth > availableSize.Width)
                {
                    usedHeight += lineHeight;
                    usedWidth = 0;
                    lineHeight = 0;
                }

                usedWidth += maxWidth;

                if(currentChild.DesiredSize.Height > lineHeight)
                    lineHeight = currentChild.DesiredSize.Height;

            }
            usedHeight += lineHeight;
            var size = new Size();
            // With infinite width nothing wraps, so the width is all cells in one row; otherwise
            // it is that same row width capped at the available width, e.g. 5 cells of 30 in 100
            // give 100.
            size.Width = double.IsPositiveInfinity(availableSize.Width) ? usedWidth : Math.Min(availableSize.Width, (maxWidth * visibleChildrenCount));
            // A finite available height is claimed in full; only an infinite one reports the total
            // height of the wrapped rows.
            size.Height = double.IsPositiveInfinity(availableSize.Height) ? usedHeight : availableSize.Height;
            return size;

        }

        /// <summary>
        /// Controls the arrange Layout pass of the <see cref="WrapUniformGridPanel"/> class.
        /// </summary>
        /// <param name="finalSize">The final size.</param>
        /// <returns>
        /// The <see cref="Size"/>
        /// </returns>
        protected override Size ArrangeOverride(Size finalSize)
        {

            if(this.Children == null || this.Children.Count == 0)
                return finalSize;
            double xOffset = 0;
            double yOffset = 0;
            double lineHeight = 0;

            foreach(UIElement currentChild in this.Children)
            {
                if(currentChild.Visibility == Visibility.Collapsed)
                    continue;

                // Wrapping here uses finalSize.Width, which can differ from the width seen at
                // measure time, so row breaks may fall differently.
                if(xOffset + this.desiredMaxChildWidth > finalSize.Width)
                {
                    yOffset += lineHeight;
                    xOffset = 0;
                    lineHeight = 0;
                }

                // Each child gets the full cell width but only its own desired height, at the top
                // of its row.
                currentChild.Arrange(new Rect(xOffset, yOffset, desiredMaxChildWidth, currentChild.DesiredSize.Height));
                xOffset += this.desiredMaxChildWidth;

                if(currentChild.DesiredSize.Height > lineHeight)
                    lineHeight = currentChild.DesiredSize.Height;

            }

            return finalSize;
        }
    }
}
