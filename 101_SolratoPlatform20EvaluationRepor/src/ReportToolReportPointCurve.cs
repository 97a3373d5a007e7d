/*
 * Mutable report point for the resolution chart, described by start, center and end points with an
 * optional label. It defaults to an empty label and a black brush, and its tooltip is always
 * empty.
 */
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    /// <summary>
    /// Qualified curve point used in report resolution chart
    /// </summary>
    internal class ReportToolReportPointCurve : PropertyChangedNotifier, IChartReportPoint
    {
        public string Label { get; set; } = string.Empty;
        
        public bool LabelVisible { get; set; }

        public Point StartPoint { get; set; }

        public Point CenterPoint { get; set; }

        public Point EndPoint { get; set; }

        public Brush Color { get; set; } = new SolidColorBrush(Colors.Black);

        public string Tooltip => "";
    }
}
