/*
 * Line drawer that writes into a StreamGeometryContext. Each StartNewLine opens a new unfilled,
 * open figure, and each DrawLineTo appends a stroked straight segment, so one geometry can hold
 * several separate polylines.
 */
using System.Windows;
using System.Windows.Media;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    internal class GeometryLineDrawer : ILineDrawer
    {
        private readonly StreamGeometryContext _context;

        public GeometryLineDrawer(StreamGeometryContext context)
        {
            _context = context;
        }

        public void StartNewLine(Point point)
        {
            _context.BeginFigure(point, isFilled: false, isClosed: false);
        }

        public void DrawLineTo(Point point)
        {
            _context.LineTo(point, isStroked: true, isSmoothJoin: false);
        }
    }
}
