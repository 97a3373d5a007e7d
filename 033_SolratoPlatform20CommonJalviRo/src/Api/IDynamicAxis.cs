/*
 * Disposable axis contract that receives an IChartAxis through Initialize, reports its desired and
 * actual size, draws through an IDynamicAxisRenderer, and answers clicks and tooltips, with zoom
 * and pan gestures each returning a MinMaxRange.
 */
using System;
using System.Windows;

namespace Solrato.Platform20.Common.JalviRo.Api {
    public interface IDynamicAxis : IDisposable {
        void Initialize(IChartAxis axis);
        Size GetDesiredSize(Size layoutArea, ITextFactory textFactory);
        void UpdateVisuals(IDynamicAxisRenderer renderer);
        void OnClick(Point point, Size size);
        MinMaxRange OnZoom(Rect zoomArea, Size renderSize, bool continual);
        MinMaxRange OnPan(Rect panArea, Size fullSize, bool continual);
        double ActualAxisSize(Size chartSize);
        string Tooltip(Point point, Size chartSize);
    }
}
