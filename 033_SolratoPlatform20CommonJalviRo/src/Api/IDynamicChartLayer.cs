/*
 * Disposable chart layer that receives an IDynamicChart on Initialize and draws into an
 * IDynamicRedrawing. It reacts to axis changes, mouse moves, area selection and clicks, reports
 * its data range per direction, and raises RequestVisualUpdate.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Solrato.Platform20.Common.JalviRo.Api {
    public interface IDynamicChartLayer : IDisposable {
        event EventHandler RequestVisualUpdate;
        void Initialize(IDynamicChart axis);
        void UpdateVisuals(IDynamicRedrawing redrawing);
        void OnAxisChange(IDynamicChart chart);
        void OnLayerMouseMove(IDynamicChart chart);
        string Tooltip(Point point);
        void AreaSelected(Rect area);
        void Clicked(Point position, MouseButton changedButton);
        Range LayerDataRange(bool horizontal);
    }
}
