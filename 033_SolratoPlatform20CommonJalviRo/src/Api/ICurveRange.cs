/*
 * Read-only range described by a brush plus start, center and end points.
 */
using System.Windows;
using System.Windows.Media;

namespace Solrato.Platform20.Common.JalviRo.Api {
    public interface ICurveRange {
        Brush Color { get; }
        Point StartPoint { get; }
        Point CenterPoint { get; }
        Point EndPoint { get; }
    }
}
