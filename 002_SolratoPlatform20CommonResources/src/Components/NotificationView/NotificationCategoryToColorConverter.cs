/*
 * A binding converter that turns a notification category into a brush looked up by key in the
 * application resources. Malfunction maps to the high alert brush and Alert to the medium one.
 * Reminder, null and any other value all fall back to the inform brush. Only one-way use is
 * supported: ConvertBack throws.
 */
#region

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Solrato.Platform20.Common.Notifications;

#endregion

namespace Solrato.Platform20.Common.Resources.Components.NotificationView
{
    [ValueConversion(typeof (bool), typeof (System.Drawing.Brush))]
    public class NotificationCategoryToColorConverter : IValueConverter
    {
        #region *** IValueConverter Implementation ***

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null source, such as an unset binding, gets the same neutral brush as a reminder
            // instead of failing the cast below.
            if (value == null)
            {
                return Application.Current.TryFindResource("AlertInformBrush");
            }

            // Unboxing cast: a value that is not a boxed NotificationCategory throws
            // InvalidCastException here instead of falling back.
            switch ((NotificationCategory) value)
            {
                case Notifications.NotificationCategory.Alert:
                    return Application.Current.TryFindResource("AlertMediumBrush");
                case Notifications.NotificationCategory.Malfunction:
                    return Application.Current.TryFindResource("AlertHighBrush");
                case Notifications.NotificationCategory.Reminder:
                    return Application.Current.TryFindResource("AlertInformBrush");
            }
            // Reached for any category value not listed above. TryFindResource returns null rather
            // than throwing when a key is missing.
            return Application.Current.TryFindResource("AlertInformBrush");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
