/*
 * Mutable chart report point with start, center and end positions, a label, a brush defaulting to
 * black, the label hidden by default, and an empty tooltip.
 */
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    internal class ReportToolReportPointCurve : PropertyChangedNotifier, IChartReportPoint
    {
        public bool LabelVisible { get; set; } = false;

        public Point StartPoint { get; set; }

        public Point CenterPoint { get; set; }

        public Point EndPoint { get; set; }

        public string Tooltip => "";

        public string Label { get; set; } = "";
        public Brush Color { get; set; } = new SolidColorBrush(Colors.Black);
    }
}
