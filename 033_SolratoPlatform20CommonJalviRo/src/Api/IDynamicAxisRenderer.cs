/*
 * Bundles what an axis needs to draw: a DrawingContext, the render and chart sizes, and a text
 * factory.
 */
using System.Windows;
using System.Windows.Media;

namespace Solrato.Platform20.Common.JalviRo.Api {
    public interface IDynamicAxisRenderer {
        DrawingContext Context { get; }
        Size RenderSize { get; }
        Size ChartSize { get; }
        ITextFactory TextFactory { get; }
    }
}
