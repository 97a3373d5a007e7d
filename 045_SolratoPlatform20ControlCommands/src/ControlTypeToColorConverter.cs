using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.CommandsPresentation
{
    /// <summary>
    /// Maps a control type to the brush resource that colours it. BlankControl is shown as a blank, and
    /// None falls through to the same white brush as any unlisted value.
    /// </summary>
    public class ControlTypeToColorConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws if the binding passes null or a value of another type, so
            // the source must always be a control type.
            switch ((MethodRunInjectionControlType)value)
            {
                case MethodRunInjectionControlType.BlankControl:
                    // TryFindResource returns null rather than throwing when the key is not in the
                    // application resources.
                    return Application.Current.TryFindResource("ControlTypeBlank");

                case MethodRunInjectionControlType.NegativeControl:
                    return Application.Current.TryFindResource("ControlTypeNegative");

                case MethodRunInjectionControlType.PositiveControl:
                    return Application.Current.TryFindResource("ControlTypePositive");

                case MethodRunInjectionControlType.None:
                    return Application.Current.TryFindResource("WhiteBrush");

                default:
                    return Application.Current.TryFindResource("WhiteBrush");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported; a two-way binding would throw here.
            throw new NotImplementedException();
        }
        #endregion
    }
}
