using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Solrato.Platform20.Common.DialogService;

namespace Solrato.Platform20.Common.Resources.DialogService
{
    /// <summary>
    /// Converts a <see cref="DialogImage"/> value into the matching icon resource of the application.
    /// </summary>
    public class IconPathToIconConverter : IValueConverter
    {
        /// <summary>
        /// Converts the value (a dialog image) into an icon resource.
        /// </summary>
        /// <param name="value">A <see cref="DialogImage"/>, for instance Question, Error etc.</param>
        /// <param name="targetType">not needed</param>
        /// <param name="parameter">not needed</param>
        /// <param name="culture">not needed</param>
        /// <returns>The icon resource found in the application resources, or null for no image.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A direct cast: a null or non-DialogImage value throws instead of falling through to
            // the default branch.
            var dialogImage = (DialogImage)value;
            switch (dialogImage)
            {
                // Notification and Error share the AlertIcon resource, so the two are told apart
                // only by other bindings such as the status.
                case DialogImage.Notification:
                    // TryFindResource returns null when the key is missing, so a missing icon
                    // leaves the image empty instead of failing.
                    return Application.Current.TryFindResource("AlertIcon");
                case DialogImage.Information:
                    return Application.Current.TryFindResource("InfoIcon");
                // None yields null, so no image is shown.
                case DialogImage.None:
                    return null;
                case DialogImage.Question:
                    return Application.Current.TryFindResource("HelpIcon");
                case DialogImage.Error:
                    return Application.Current.TryFindResource("AlertIcon");

                // Any other value falls back to the information icon rather than throwing.
                default:
                    return Application.Current.TryFindResource("InfoIcon");
            }
        }

        /// <summary>
        /// Converting an icon back into a <see cref="DialogImage"/> is not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
