/*
 * Drawing target passed to a layer's UpdateVisuals: the draw area size, indexed axes, a text
 * factory, and a visual collection managed through Add, Remove and ClearVisuals.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Solrato.Platform20.Common.JalviRo.Api {
    public interface IDynamicRedrawing {
        Size DrawAreaSize { get; }
        IReadOnlyList<IChartAxis> Axis { get; }
        ITextFactory TextFactory { get; }
        IEnumerable<Visual> Visuals { get; }

        void Add(Visual visual);
        void Remove(Visual visual);
        void ClearVisuals();
    }
}
