/*
 * Immutable straight line from (X1, Y1) to (X2, Y2) with a colour and stroke width; the
 * constructor stores every value exactly as passed, with no range checks.
 */
using System.Drawing;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation
{
    public class LineShape
    {
        public int X1 { get; }
        public int Y1 { get; }
        public int X2 { get; }
        public int Y2 { get; }
        public Color Color { get; }
        public int StrokeWidth { get; }

        public LineShape(int x1, int y1, int x2, int y2, Color color, int strokeWidth)
        {
            X1 = x1;
            Y1 = y1;
            X2 = x2;
            Y2 = y2;
            Color = color;
            StrokeWidth = strokeWidth;
        }
    }
}
