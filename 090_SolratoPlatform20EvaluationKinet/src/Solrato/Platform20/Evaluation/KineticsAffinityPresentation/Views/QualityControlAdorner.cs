using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.Views
{
    /// <summary>
    /// Result status icon of a quality control: the data context is a result status, shown with the
    /// theme icon and alert brush the status converters give. (Written here: the part's control was
    /// missing.)
    /// </summary>
    public class QualityControlAdorner : ContentControl
    {
        public QualityControlAdorner()
        {
            DataContextChanged += (s, e) =>
            {
                Content = e.NewValue == null ? null : new ResultStatusToIconConverter().Convert(e.NewValue, typeof(object), null, CultureInfo.CurrentCulture);
                Foreground = new ResultStatusToColorConverter().Convert(e.NewValue, typeof(Brush), null, CultureInfo.CurrentCulture) as Brush;
            };
        }
    }
}
