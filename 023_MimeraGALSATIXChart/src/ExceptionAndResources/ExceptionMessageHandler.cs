/*
 * Shows errors in a modal box with an error icon and a single OK button.
 */
using System.Windows;

namespace Mimera.GALSATIX.Chart.ExceptionAndResources
{
    /// <summary>
    /// Shows error messages to the user.
    /// </summary>
    internal static class ExceptionMessageHandler
    {
        internal static void ShowMessage(string message)
        {
            ShowMessage(Properties.Resources.ErrorText, message);
        }

        internal static void ShowMessage(string caption, string message)
        {
            // MessageBox.Show takes the text before the caption, hence the order here.
            MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
