/*
 * Turns a bool binding value into a DataGrid selection mode: true gives Extended, false gives
 * Single, and converting back gives true only for Extended.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;

namespace Solrato.Platform20.Common.Resources.Converters
{
    /// <summary>
    /// Converts a bool value to a Datagrid selection mode and back again
    /// </summary>
    [ValueConversion(typeof(bool), typeof(DataGridSelectionMode))]
    public class BoolToDataGridSelectionModeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed directly, so a null or non-bool value throws instead of falling
            // back to a default.
            return (bool)value ? DataGridSelectionMode.Extended : DataGridSelectionMode.Single;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((DataGridSelectionMode)value) == DataGridSelectionMode.Extended;
        }
    }
}
