/*
 * Computes the margin that places a boundary's text box along an axis, as a left offset, or as a
 * top offset when vertical. The values are expected in this order: this boundary's position, the
 * Axis, the box's width or height, then the other boundary's position. Null input, an unset value
 * or a null axis gives a zero margin. Positions become pixels through Axis.ToScreen over the
 * axis's final size. The box is pushed away from the other boundary when the two coincide or sit
 * too close to fit it, and is then clamped to the axis.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;
namespace Solrato.Platform20.Common.JalviRo.Component.Converters;

internal class BoundaryTextBoxPositionConverter : IMultiValueConverter
{
    public bool IsVertical
    {
        get;
        set;
    }

    /// <summary>
    /// Read only when both positions are equal; Left, Right, Top and Bottom are the values tested.
    /// </summary>
    public Boundary BoundaryType
    {
        get;
        set;
    }

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        if (values == null)
        {
            return new Thickness(0, 0, 0, 0);
        }

        if (values.Any(item => item == DependencyProperty.UnsetValue))
        {
            return new Thickness(0, 0, 0, 0);
        }

        var boundaryPosition = (double)values[0];
        var axis = (Axis)values[1];

        if (axis == null)
        {
            return new Thickness(0, 0, 0, 0);
        }

        var width = (double)values[2];
        var otherBoundaryPosition = (double)values[3];
        return IsVertical ? CalculateVerticalPosition(boundaryPosition, otherBoundaryPosition, width, axis, BoundaryType)
                   : CalculateHorizontalPosition(boundaryPosition, otherBoundaryPosition, width, axis, BoundaryType);
    }

    private static Thickness CalculateHorizontalPosition(double boundaryPosition, double otherBoundaryPosition, double width, Axis axis,
                                                         Boundary boundaryType)
    {
        double left;
        // With equal positions a Left box ends at the boundary and a Right box starts there, so
        // the two boxes lie on either side of the shared point.
        if (boundaryType == Boundary.Left && Math.Abs(boundaryPosition - otherBoundaryPosition) <= 0)
        {
            left = axis.ToScreen(boundaryPosition, axis.FinalSize.Width) - width;
        }
        else if (boundaryType == Boundary.Right && Math.Abs(otherBoundaryPosition - boundaryPosition) <= 0)
        {
            left = axis.ToScreen(boundaryPosition, axis.FinalSize.Width);
        }
        else if (otherBoundaryPosition >= boundaryPosition && width > axis.ToScreen(otherBoundaryPosition, axis.FinalSize.Width) -
                                                                              axis.ToScreen(boundaryPosition, axis.FinalSize.Width))
        {
            // The other boundary lies further right, and the gap in pixels is narrower than the
            // box. The box's right edge therefore goes to the screen position of the midpoint
            // value.
            left = axis.ToScreen(boundaryPosition + (otherBoundaryPosition - boundaryPosition) / 2,
                                 axis.FinalSize.Width) - width;
        }
        else if (boundaryPosition >= otherBoundaryPosition && width > axis.ToScreen(boundaryPosition, axis.FinalSize.Width) -
                                                                      axis.ToScreen(otherBoundaryPosition, axis.FinalSize.Width))
        {
            // Mirror case with the other boundary to the left: the box starts at the midpoint and
            // extends right.
            left = axis.ToScreen(boundaryPosition - (boundaryPosition - otherBoundaryPosition) / 2,
                                 axis.FinalSize.Width);
        }
        else
        {
            // There is room, so the box is centred on its boundary.
            left = axis.ToScreen(boundaryPosition, axis.FinalSize.Width) - width / 2;
        }

        if (left < 0)
        {
            left = 0;
        }

        // Pulls the box back once its centre reaches the axis end. For example, an axis 500 wide
        // and a box 60 wide centred at 520 give left 490; since 490 + 30 >= 500, left becomes 440.
        if (left + width / 2 >= axis.FinalSize.Width)
        {
            left = axis.FinalSize.Width - width;
        }

        // Checked last because every comparison with NaN is false, so a NaN passes both clamps
        // unchanged.
        if (double.IsNaN(left))
        {
            left = 0;
        }

        // Rounded to whole pixels, and only the left side is set.
        return new(Math.Round(left), 0, 0, 0);
    }

    private static Thickness CalculateVerticalPosition(double boundaryPosition, double otherBoundaryPosition, double height,
                                                       Axis axis, Boundary boundaryType)
    {
        double top;
        // Same scheme along the height: with equal positions a Top box ends at the boundary and a
        // Bottom box starts there.
        if (boundaryType == Boundary.Top && Math.Abs(otherBoundaryPosition - boundaryPosition) <= 0)
        {
            top = axis.ToScreen(boundaryPosition, axis.FinalSize.Height) - height;
        }
        else if (boundaryType == Boundary.Bottom && Math.Abs(boundaryPosition - otherBoundaryPosition) <= 0)
        {
            top = axis.ToScreen(boundaryPosition, axis.FinalSize.Height);
        }
        else if (otherBoundaryPosition >= boundaryPosition && height > axis.ToScreen(boundaryPosition, axis.FinalSize.Height) -
                                                                       axis.ToScreen(otherBoundaryPosition, axis.FinalSize.Height))
        {
            // Here the gap is this boundary's screen position minus the other's, the reverse of
            // the horizontal case. The box starts at the midpoint, and in the mirror case below it
            // ends there.
            top = axis.ToScreen(boundaryPosition + (otherBoundaryPosition - boundaryPosition) / 2,
                                axis.FinalSize.Height);
        }
        else if (boundaryPosition >= otherBoundaryPosition && height > axis.ToScreen(otherBoundaryPosition, axis.FinalSize.Height) -
                                                                      axis.ToScreen(boundaryPosition, axis.FinalSize.Height))
        {
            top = axis.ToScreen(boundaryPosition - (boundaryPosition - otherBoundaryPosition) / 2,
                                axis.FinalSize.Height) - height;
        }
        else
        {
            top = axis.ToScreen(boundaryPosition, axis.FinalSize.Height) - height / 2;
        }

        if (top < 0)
        {
            top = 0;
        }

        if (top + height / 2 >= axis.FinalSize.Height)
        {
            top = axis.FinalSize.Height - height;
        }

        if (double.IsNaN(top))
        {
            top = 0;
        }

        return new(0, Math.Round(top), 0, 0);
    }

    /// <summary>
    /// Only one-way binding is supported.
    /// </summary>
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
