/*
 * Holds one legend entry for a report chart: its display text and a solid brush built from the
 * given color.
 */
using System.Windows.Media;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    public class ReportChartLegendItem : PropertyChangedNotifier
    {
        public ReportChartLegendItem(string text, Color color)
        {
            Name = text;
            // The color is wrapped in a new SolidColorBrush so the view can bind it as a Brush.
            Color = new SolidColorBrush(color);
        }

        public Brush Color { get; }

        public string Name { get; }
    }
}
