/*
 * Read-only contract giving a chart event's text, numeric position, brush and tooltip.
 */
using System.Windows.Media;

namespace Solrato.Platform20.Common.JalviRo.Api {
    public interface IChartEvent {
        string Text { get; }
        double Position { get; }
        Brush Color { get; }
        string Tooltip { get; }
    }
}
