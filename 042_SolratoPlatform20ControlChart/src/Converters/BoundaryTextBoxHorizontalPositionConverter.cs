namespace Solrato.Platform20.Control.Chart.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using Solrato.Platform20.Common.JalviRo.Api;
    using Solrato.Platform20.Common.JalviRo.Component.Helpers;

    /// <summary>
    /// The BoundaryTextBoxHorizontalPositionConverter is designed to move the boundary text boxes.
    /// </summary>
    internal sealed class BoundaryTextBoxHorizontalPositionConverter : IMultiValueConverter
    {
        /// <summary>
        /// Left margin between the sides of the chart and the boundary text and its frame
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null values array yields a zero margin so the label sits at the left edge instead
            // of the binding failing.
            if (values == null)
            {
                return new Thickness(0, 0, 0, 0);
            }
            // Can happen at the very start up

            // The boundary text should be encapsulated in Border control and two adjusting boundaries text controls needs to be placed besides it
            // This is to position the actual boundary text in the middle.
            if (Array.Exists(values, item => item == DependencyProperty.UnsetValue))
            {
                return new Thickness(0, 0, 0, 0);
            }
            var axis = (Axis)values[0];
            if (axis == null)
            {
                // This can happen when the chart is small so the axis is not created (most likely when widget windows are launching)
                return new Thickness(0, 0, 0, 0);
            }

            // values[1] and values[4] must be IChartRuler instances; a null here throws rather
            // than returning a zero margin.
            var thisValue = ((IChartRuler)values[1]).Position;

            // Width if this text box
            var thisWidth = (double)values[2];

            // Visibility of this text box
            // This must be located in the middle
            var isCenter = !(values[3] is Visibility) || (Visibility)values[3] == Visibility.Visible;

            // The other ruler's label is only consulted when this label is the centered one.
            var otherValue = ((IChartRuler)values[4]).Position;

            // Width of the Text box in the middle
            var otherWidth = (double)values[5];

            // All screen positions and clamps below are measured against the axis' rendered width.
            var totalWidth = axis.FinalSize.Width;

            var thisAtScreen = axis.ToScreen(thisValue, totalWidth);
            var thisPrefMargin = PreferredMargin(thisAtScreen, thisWidth, axis);

            // In certain situation, we will like to adjust the where the text box appear when they are in conflict. One such way, is to move them a bit to the right or left, as long as the one of concern is in middle.
            var centerMargin = 0.0D;

            // Check if we have enough info to perform the alignment
            if (values.Length >= 10)
            {
                // values[9] is read as a size, and values[7] as a MinMaxRange, only when at least
                // ten values are bound.
                var size = (double)values[9];

                if (size > 0)
                {
                    var range = values[7] as MinMaxRange;
                    var position = thisValue;

                    // Exact equality with range.Max is intended: only a ruler sitting on the
                    // maximum gets the half-size shift.
                    if (range != null && position == range.Max)
                    {
                        // This is a boundary that just got cut at the far right

                        // Shift by half of the size
                        centerMargin = size / 2;
                    }
                }
            }

            if (isCenter)
            {
                // My value is in the middle!
                var rightAtScreen = axis.ToScreen(otherValue, totalWidth);
                var rightPrefMargin = PreferredMargin(rightAtScreen, otherWidth, axis);

                // Ties (equal positions) fall into the left-hand branch.
                if (thisValue > otherValue)
                {
                    // It is at right

                    // Check to see if they are not overlapping
                    if (rightPrefMargin + otherWidth > thisPrefMargin)
                    {
                        // Need to squeeze them together or move them around
                        var over = thisPrefMargin - rightPrefMargin - otherWidth;
                        // Clamped between the other label's width and the right edge. For example,
                        // with otherWidth 40, totalWidth 500, thisWidth 50 and a margin of 300
                        // with over -20, the result is 310.
                        var shiftMe = Math.Max(otherWidth, Math.Min(totalWidth - thisWidth, thisPrefMargin - over / 2));
                        return new Thickness(shiftMe, 0, 0, 0);
                    }

                    // No conflicts
                    return new Thickness(thisPrefMargin + centerMargin, 0, 0, 0);
                }
                else
                {
                    // It is at left

                    // Check to see if they are not overlapping
                    if (thisPrefMargin + thisWidth > rightPrefMargin)
                    {
                        // Move this guy left too
                        var over = rightPrefMargin - thisPrefMargin - thisWidth;
                        // Clamped so both labels still fit inside the axis width, and never pushed
                        // past the left edge.
                        var shiftMe = Math.Max(0, Math.Min(totalWidth - thisWidth - otherWidth, thisPrefMargin + over / 2));
                        return new Thickness(shiftMe, 0, 0, 0);
                    }

                    // No conflicts
                    return new Thickness(thisPrefMargin, 0, 0, 0);
                }
            }
            else
            {
                // A label that is not centered keeps its preferred margin and ignores the other
                // ruler.
                return new Thickness(thisPrefMargin, 0, 0, 0);
            }
        }

        /// <summary>
        /// Having center position, offsets it to a new position based on preferred minimum and maximum
        /// </summary>
        /// <param name="centerPosition">Center position</param>
        /// <param name="thisWidth">Width of itself</param>
        /// <param name="axis">Which axis</param>
        /// <returns>New shifted position</returns>
        private static double PreferredMargin(double centerPosition, double thisWidth, Axis axis)
        {
            // Centers the label on the position, then clamps it to the axis. For example, center
            // 480, width 50 and axis width 500 gives min(455, 449) = 449.
            var dest = Math.Max(
                0,
                Math.Min(centerPosition - thisWidth / 2, axis.FinalSize.Width - thisWidth - 1));
            // NaN comes from an unset position or width; the axis maximum is returned instead as
            // the margin.
            if (double.IsNaN(dest))
            {
                return axis.Max;
            }

            return dest;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
