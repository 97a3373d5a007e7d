using System.Windows;

namespace Solrato.Platform20.Common.LogOn.Views
{
    /// <summary>
    /// Written for this build: the log-on window the view model focuses and closes; its layout is not part of the code base.
    /// </summary>
    public class LogOnWindow : Window
    {
    }
}
