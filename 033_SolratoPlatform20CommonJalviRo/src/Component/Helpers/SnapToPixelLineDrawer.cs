/*
 * Draws each line inside a guideline set so WPF snaps it to device pixels, and the line renders
 * sharp instead of blurred across two pixel rows.
 */
using System.Windows;
using System.Windows.Media;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    internal class SnapToPixelLineDrawer
    {
        private readonly DrawingContext _context;

        internal SnapToPixelLineDrawer(DrawingContext context)
        {
            _context = context;
        }

        public void DrawLine(Pen pen, Point point0, Point point1)
        {
            // Guidelines sit half the pen thickness off each end point, for example a 1 px pen at
            // x = 10 gets a guideline at 10.5. Push and Pop limit them to this one line.
            var adjust = pen.Thickness / 2;
            var guidelines = new GuidelineSet();
            guidelines.GuidelinesX.Add(point0.X + adjust);
            guidelines.GuidelinesX.Add(point1.X + adjust);
            guidelines.GuidelinesY.Add(point0.Y + adjust);
            guidelines.GuidelinesY.Add(point1.Y + adjust);
            _context.PushGuidelineSet(guidelines);
            _context.DrawLine(pen, point0, point1);
            _context.Pop();
        }
    }
}
