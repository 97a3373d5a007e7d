/*
 * Maps a ResultStatusType to a brush resource for WPF bindings. Each status is looked up by key
 * through Application.Current.TryFindResource, which returns null instead of throwing when the key
 * is absent. None and Inform share the same brush, while Success, Medium and High each have their
 * own.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.Views
{
    public class ResultStatusToColorConverter : IValueConverter
    {
        /// <summary>
        /// Convert from enum to color.
        /// </summary>
        /// <returns>the color</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null binding value gives null, so the target gets no brush.
            if (value == null)
            {
                return null;
            }

            // The unboxing cast throws InvalidCastException when the value is not a
            // ResultStatusType.
            var resultStatus = (ResultStatusType)value;
            switch (resultStatus)
            {
                case ResultStatusType.None:
                    return Application.Current.TryFindResource("AlertInformBrush");

                case ResultStatusType.Success:
                    return Application.Current.TryFindResource("AlertSuccessBrush");

                case ResultStatusType.Medium:
                    return Application.Current.TryFindResource("AlertMediumBrush");

                case ResultStatusType.High:
                    return Application.Current.TryFindResource("AlertHighBrush");
                case ResultStatusType.Inform:
                    return Application.Current.TryFindResource("AlertInformBrush");
                default:
                    // Integer values cast to ResultStatusType that match no named member reach
                    // this case and throw.
                    throw new ArgumentOutOfRangeException(nameof(value));
            }
        }

        /// <summary>
        /// Converts a color back to a result status enumeration.
        /// Not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
