/*
 * A binding converter that turns a notification category into an icon looked up by key in the
 * application resources. Alert and Malfunction share the bell icon and Reminder gets its own icon.
 * Null and any other category fall back to the checkmark icon. Only one-way use is supported:
 * ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Solrato.Platform20.Common.Notifications;

namespace Solrato.Platform20.Common.Resources.Components.NotificationView
{
    [ValueConversion(typeof (bool), typeof (Geometry))]
    public class NotificationCategoryToIconConverter : IValueConverter
    {
        #region *** IValueConverter Implementation ***

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null source gets the same fallback icon as an unknown category.
            if (value == null)
            {
                return Application.Current.TryFindResource("CheckmarkIconSm");
            }

            // Unboxing cast: a value that is not a boxed NotificationCategory throws
            // InvalidCastException instead of reaching the default branch.
            switch ((NotificationCategory) value)
            {
                case NotificationCategory.Alert:
                    return Application.Current.TryFindResource("BellIconSm");
                case NotificationCategory.Malfunction:
                    return Application.Current.TryFindResource("BellIconSm");
                case NotificationCategory.Reminder:
                    return Application.Current.TryFindResource("LightbulbIcoSm");
                default:
                    return Application.Current.TryFindResource("CheckmarkIconSm");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
