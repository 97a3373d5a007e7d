/*
 * A one-way WPF binding converter that turns a control type into a resource looked up by key in
 * the application's resources. None and any unlisted value both fall back to the "WhiteBrush"
 * resource.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public class ControlTypeToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing requires the value to be a ControlDataModelType; any other object, or null,
            // makes the cast throw.
            switch ((ControlDataModelType)value)
            {
                case ControlDataModelType.BlankControl:
                    // TryFindResource returns null instead of throwing when a key is missing, so a
                    // missing resource leaves the bound target without a value.
                    return Application.Current.TryFindResource("ControlTypeBlank");
                case ControlDataModelType.NegativeControl:
                    return Application.Current.TryFindResource("ControlTypeNegative");
                case ControlDataModelType.PositiveControl:
                    return Application.Current.TryFindResource("ControlTypePositive");
                case ControlDataModelType.None:
                    return Application.Current.TryFindResource("WhiteBrush");
                default:
                    return Application.Current.TryFindResource("WhiteBrush");
            }
        }

        /// <summary>
        /// Converting back is unsupported, so any binding that uses this converter must be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
