/*
 * Maps a buffer bottle's usage status to a themed brush looked up by key in the application
 * resources, for use in WPF bindings.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentStatusPanel.ViewModels;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentStatusPanel.Views
{
    public class BufferBottleStatusToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed BufferBottleStatus; each of the three statuses picks its
            // own resource key, and TryFindResource yields null if that key is absent.
            switch ((BufferBottleStatus)value)
            {
                case BufferBottleStatus.Inactivated:
                    return Application.Current.TryFindResource("InputControlBorderBrush");
                case BufferBottleStatus.ActivatedNotCurrentlyUsed:
                    return Application.Current.TryFindResource("TextSecondaryOverLightBrush");
                case BufferBottleStatus.CurrentlyUsed:
                    return Application.Current.TryFindResource("PriorityButtonBackgroundBrush");
                default:
                    // Any other value, such as an integer cast to the enum with no matching
                    // member, raises an exception instead of falling back to a default brush.
                    throw new ArgumentOutOfRangeException("value", value, null);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
