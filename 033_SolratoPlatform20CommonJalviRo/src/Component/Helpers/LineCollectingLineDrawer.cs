/*
 * Line drawer that records points instead of rendering them. StartNewLine opens a new point list,
 * DrawLineTo appends to the newest list, and CollectedLines returns the live lists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    internal class LineCollectingLineDrawer : ILineDrawer
    {
        private readonly List<List<Point>> _collectedLines = new List<List<Point>>();

        public List<List<Point>> CollectedLines()
        {
            return _collectedLines;
        }

        public void StartNewLine(Point point)
        {
            _collectedLines.Add(new List<Point>());
            AddPoint(point);
        }

        public void DrawLineTo(Point point)
        {
            AddPoint(point);
        }

        private void AddPoint(Point p)
        {
            // Last() throws on an empty list, so StartNewLine must come before any DrawLineTo.
            _collectedLines.Last().Add(p);
        }
    }
}
