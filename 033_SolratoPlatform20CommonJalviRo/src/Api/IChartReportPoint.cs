/*
 * Change-notifying report point whose label, label visibility, brush and tooltip are read-only,
 * while its start, center and end points can be set by callers.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace Solrato.Platform20.Common.JalviRo.Api {
    public interface IChartReportPoint : INotifyPropertyChanged {
        string Label { get; }
        bool LabelVisible { get; }
        Brush Color { get; }
        Point StartPoint { get; set; }
        Point CenterPoint { get; set; }
        Point EndPoint { get; set; }
        string Tooltip { get; }
    }
}
