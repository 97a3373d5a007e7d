/*
 * Holds one report point marker for a chart: its start, center and end points, label and tooltip,
 * all settable. The label is always shown, and the color is fixed to the shared
 * report-point-marker brush.
 */
using System.Windows;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels.Sensorgram
{
    internal class ReportPointMarkerViewModel : PropertyChangedNotifier, IChartReportPoint
    {
        public string Label { get; set; }

        public bool LabelVisible { get; } = true;

        public Point StartPoint { get; set; }

        public Point CenterPoint { get; set; }

        public Point EndPoint { get; set; }

        public System.Windows.Media.Brush Color { get; } = ChartColors.ReportPointMarker;

        public string Tooltip { get; set; }
    }
}
