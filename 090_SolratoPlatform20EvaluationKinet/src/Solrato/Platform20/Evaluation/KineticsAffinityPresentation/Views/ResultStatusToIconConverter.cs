/*
 * Maps a ResultStatusType to an icon resource for WPF bindings, looking each key up through
 * Application.Current.TryFindResource. A null value and the None status both produce null, so no
 * icon is shown. Medium and High share one icon, whereas ResultStatusToColorConverter gives them
 * different brushes.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.Views
{
    public class ResultStatusToIconConverter : IValueConverter
    {
        /// <summary>
        /// Convert from enum to geometry.
        /// </summary>
        /// <returns>the icon</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // The unboxing cast throws InvalidCastException when the value is not a
            // ResultStatusType.
            var resultStatus = (ResultStatusType) value;
            switch (resultStatus)
            {
                // None gives no icon here, although the color converter maps it to the inform
                // brush.
                case ResultStatusType.None:
                    return null;

                case ResultStatusType.Success:
                    return Application.Current.TryFindResource("CheckmarkIconLg");

                case ResultStatusType.Medium:
                    return Application.Current.TryFindResource("AlertWithFilledCircleIcon");

                case ResultStatusType.High:
                    return Application.Current.TryFindResource("AlertWithFilledCircleIcon");
                case ResultStatusType.Inform:
                    return Application.Current.TryFindResource("InfoWithFilledCircleIcon");

                default:
                    // Integer values cast to ResultStatusType that match no named member throw
                    // here.
                    throw new ArgumentOutOfRangeException(nameof(value));
            }
        }

        /// <summary>
        /// Converts an icon back to a result status enumeration.
        /// Not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
