/*
 * Maps a StatusLevel to an alert brush looked up by key in the application resources. Any other
 * level is treated like Normal.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Solrato.Platform20.Common.Enumerations;

namespace Solrato.Platform20.Common.Resources.Converters
{
    public class StatusToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed straight to StatusLevel, so a null or a value of another type
            // throws.
            switch ((StatusLevel)value)
            {
                case StatusLevel.Optimal:
                    // TryFindResource returns null when no resource has this key.
                    return System.Windows.Application.Current.TryFindResource("AlertSuccessBrush");
                case StatusLevel.Normal:
                    return System.Windows.Application.Current.TryFindResource("AlertInformBrush");
                case StatusLevel.Warning:
                    return System.Windows.Application.Current.TryFindResource("AlertMediumBrush");
                case StatusLevel.Alarm:
                    return System.Windows.Application.Current.TryFindResource("AlertHighBrush");
                default:
                    // Unlisted levels get the same inform brush as Normal.
                    return System.Windows.Application.Current.TryFindResource("AlertInformBrush");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
