/*
 * Turns a dashboard element type into its small icon for WPF bindings by looking up a key in the
 * application resources. Several table-like types share one icon, and the conversion works in one
 * direction only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Solrato.Platform20.Common.Resources.Components.DashboardView
{
    public class DashboardElementTypeToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value gives no icon; any other value must be a DashboardElementType, since
            // the cast throws otherwise.
            if (value == null) return null;
            switch ((DashboardElementType)value)
            {
                case DashboardElementType.Thumbnail:
                    // TryFindResource yields null rather than throwing when the key is missing, so
                    // a missing icon shows as empty.
                    return Application.Current.TryFindResource("2ColIconSm");                    

                case DashboardElementType.Chart:
                    return Application.Current.TryFindResource("SensorgramIconSm");

                case DashboardElementType.Plot:
                    return Application.Current.TryFindResource("PlotSm");

                case DashboardElementType.Parameter:
                case DashboardElementType.Table:
                case DashboardElementType.ResultTable:
                    return Application.Current.TryFindResource("TableIconSm");

                case DashboardElementType.BinChart:
                    return Application.Current.TryFindResource("BinChartIcon");

                case DashboardElementType.HeatMap:
                    return Application.Current.TryFindResource("HeatMapIcon");

                case DashboardElementType.Classification:
                    return Application.Current.TryFindResource("ClassificationsIcon");

                // A type with no listed case throws here, so each new element type needs its own
                // case.
                default:
                    throw new ArgumentOutOfRangeException("value", value, null);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
