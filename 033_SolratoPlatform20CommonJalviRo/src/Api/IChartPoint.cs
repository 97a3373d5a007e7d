/*
 * Read-only, change-notifying contract for one chart point: its WPF Point, selectability,
 * visibility, tooltip, brush, shape and an attached IChartLabel.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace Solrato.Platform20.Common.JalviRo.Api {
    public interface IChartPoint : INotifyPropertyChanged {
        Point Point { get; }
        bool IsSelectable { get; }
        bool Visible { get; }
        string Tooltip { get; }
        Brush Color { get; }
        ChartPointShape Shape { get; }
        IChartLabel Label { get; }
    }
}
