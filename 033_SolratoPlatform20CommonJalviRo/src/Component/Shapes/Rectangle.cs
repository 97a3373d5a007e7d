/*
 * Draws an axis-aligned rectangle as a frozen stream geometry, optionally filled, and strokes it
 * with a pen of the same brush. Width, height and pen thickness first pass through
 * ShapeCalculator.CalculateSize with the selection flag. The three-argument Draw puts the top-left
 * corner at the origin; the five-argument one puts it at (x, y).
 */
#region usings

using System.Windows;
using System.Windows.Media;
using RectangleDrawing = System.Drawing.Rectangle;

#endregion

namespace Solrato.Platform20.Common.JalviRo.Component.Shapes
{
  internal class RectangleShape : IShape
  {
    private readonly double _height;
    private readonly double _width;
    private readonly bool _filled;

    internal RectangleShape(double width, double height, bool filled)
    {
      _width = width;
      _height = height;
      _filled = filled;
    }

    #region IShape Members

    public void Draw(DrawingContext context, Brush color, bool isSelected)
    {
      Draw(context, color, isSelected, 0, 0);
    }

    /// <summary>
    /// The figure is closed, so three LineTo calls are enough. For x=20, y=190, width 40 and height
    /// 5, the corners are (20,190), (60,190), (60,195) and (20,195).
    /// </summary>
    public void Draw(DrawingContext context, Brush color, bool isSelected, double x, double y)
    {
      var height = ShapeCalculator.CalculateSize(_height, isSelected);
      var width = ShapeCalculator.CalculateSize(_width, isSelected);

      var pen = new Pen(color, ShapeCalculator.CalculateSize(1, isSelected));
      // Frozen pen and geometry are immutable, which lets WPF skip change tracking when rendering
      // them.
      pen.Freeze();

      var pathGeometry = new StreamGeometry();
      using (var geometryContext = pathGeometry.Open())
      {
        geometryContext.BeginFigure(new Point(x, y), _filled, true);
        geometryContext.LineTo(new Point(x + width, y), true, false);
        geometryContext.LineTo(new Point(x + width, y + height), true, false);
        geometryContext.LineTo(new Point(x, y + height), true, false);
      }
      pathGeometry.Freeze();

      // The brush is used for both fill and stroke; a figure begun as unfilled gets only the
      // stroke.
      context.DrawGeometry(color, pen, pathGeometry);
    }

    /// <summary>
    /// Assumes the shape is centered on the origin and pads one unit on every side. Width 40 and
    /// height 5 give (-21, -3, 42, 7), since (int)(-2.5) truncates to -2.
    /// </summary>
    public RectangleDrawing Bounds()
    {
      return new RectangleDrawing((int) (-_width / 2) - 1, (int) (-_height / 2) - 1, (int) _width + 2,
                                  (int) _height + 2);
    }

    #endregion
  }
}
