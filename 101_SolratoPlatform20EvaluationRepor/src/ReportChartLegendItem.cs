/*
 * One chart legend entry: a label and a colour, the colour wrapped in a new SolidColorBrush so it
 * can be used as a Brush.
 */
using System.Windows.Media;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public class ReportChartLegendItem : PropertyChangedNotifier
    {
        public Brush Color { get; }
        public string Name { get; }

        public ReportChartLegendItem(string text, Color color)
        {
            Name = text;
            Color = new SolidColorBrush(color);
        }
    }
}
