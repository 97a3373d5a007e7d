/*
 * Content control whose IsEnabled defaults to true and whose coerce callback returns the value as
 * given, so a disabled parent does not disable it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.Views
{
    public class AlwaysEnabled : ContentControl
    {
        static AlwaysEnabled()
        {
            IsEnabledProperty.OverrideMetadata(
                typeof(AlwaysEnabled),
                new UIPropertyMetadata(
                    true,
                    (_, __) => { },
                    (_, x) => x));
        }
    }
}
