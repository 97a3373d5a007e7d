/*
 * Decides whether a boundary's text box shows. It is Visible only when index 0 holds a visible
 * IChartBoundary and index 1 an Axis whose Contains accepts the boundary's position. Otherwise it
 * is Collapsed, including for null input or any unset value.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;
namespace Solrato.Platform20.Common.JalviRo.Component.Converters;

/// <summary>
///     Combines the boundary and axis. See if the boundary should be presented with its boundary.
/// </summary>
public class BoundaryToBoundaryTextBoxVisibility : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        if (values == null)
        {
            return Visibility.Collapsed;
        }

        if (values.Any(item => item == DependencyProperty.UnsetValue))
        {
            return Visibility.Collapsed;
        }

        var boundary = (IChartBoundary)values[0];
        if (boundary == null || !boundary.Visible)
        {
            return Visibility.Collapsed;
        }

        var axis = (Axis)values[1];
        if (axis == null)
        {
            return Visibility.Collapsed;
        }

        // A position the axis does not report as contained hides the box even though the boundary
        // is visible.
        if (!axis.Contains(boundary.Position))
        {
            return Visibility.Collapsed;
        }

        return Visibility.Visible;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
