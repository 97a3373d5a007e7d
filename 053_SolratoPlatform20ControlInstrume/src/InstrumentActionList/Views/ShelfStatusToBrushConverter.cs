/*
 * Maps a ShelfStatus value to a brush resource so each shelf is coloured by its status.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.ViewModels;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Views
{
    public class ShelfStatusToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unlike the plate icon converter, there is no null check. Unboxing null throws
            // NullReferenceException, and a value that is not a ShelfStatus throws
            // InvalidCastException.
            switch ((ShelfStatus)value)
            {
                case ShelfStatus.NotUsed:
                    // Each call looks up the resource by key, and a missing key yields null rather
                    // than an exception.
                    return Application.Current.TryFindResource("TransparentBrush");
                case ShelfStatus.Running:
                    return Application.Current.TryFindResource("PriorityButtonBackgroundBrush");
                case ShelfStatus.Used:
                    return Application.Current.TryFindResource("InputControlBorderBrush");
                case ShelfStatus.Reserved:
                    return Application.Current.TryFindResource("TextSecondaryOverLightBrush");
                case ShelfStatus.AlertMedium:
                    return Application.Current.TryFindResource("AlertMediumBrush");
                case ShelfStatus.AlertHigh:
                    return Application.Current.TryFindResource("AlertHighBrush");
                default:
                    // Any status outside the six handled values throws and names the bad value,
                    // instead of falling back to a default brush.
                    throw new ArgumentOutOfRangeException("value", value, null);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding only flows from status to brush; writing back throws.
            throw new NotImplementedException();
        }
    }
}
