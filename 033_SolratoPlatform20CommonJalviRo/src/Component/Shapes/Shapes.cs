/*
 * Point symbols that implement IShape, each drawn centred on the origin of a DrawingContext in a
 * given brush. Selection adds one unit to every dimension and to the stroke width through
 * ShapeCalculator. Bounds returns an integer rectangle built from the unselected dimensions plus
 * one unit of padding on each side. CombinedShape draws its children in list order, so later ones
 * paint over earlier ones, and joins their bounds. Pens and geometries are frozen once they are
 * built.
 */
namespace Solrato.Platform20.Common.JalviRo.Component.Shapes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using Rectangle = System.Drawing.Rectangle;

    internal class CombinedShape : IShape
    {
        private readonly IEnumerable<IShape> _shapes;

        internal CombinedShape(IEnumerable<IShape> shapes)
        {
            // ToList copies the sequence into a new list, so later changes to the caller's
            // collection do not reach this shape.
            _shapes = shapes.ToList();
        }

        public void Draw(DrawingContext context, Brush color, bool isSelected)
        {
            foreach (IShape shape in _shapes)
            {
                shape.Draw(context, color, isSelected);
            }
        }

        public Rectangle Bounds()
        {
            // An empty child list makes Min throw InvalidOperationException. For example,
            // Circle(6,6) gives (-7,-7,14,14) and Cross(5,5) gives (-3,-3,7,7), so the union is
            // (-7,-7,14,14).
            List<Rectangle> bounds = _shapes.Select(s => s.Bounds()).ToList();
            int startX = bounds.Min(b => b.X);
            int startY = bounds.Min(b => b.Y);
            int endX = bounds.Max(b => b.X + b.Width);
            int endY = bounds.Max(b => b.Y + b.Height);
            return new Rectangle(startX, startY, endX - startX, endY - startY);
        }
    }

    /// <summary>
    /// Width and height are passed to DrawEllipse as the x and y radii, not as diameters.
    /// </summary>
    internal class Circle : IShape
    {
        private readonly double _width;
        private readonly double _height;
        private readonly bool _filled;

        internal Circle(double width, double height, bool filled)
        {
            _width = width;
            _height = height;
            _filled = filled;
        }

        public void Draw(DrawingContext context, Brush color, bool isSelected)
        {
            if (_filled)
            {
                // A filled circle has no pen, so only its radius grows when selected, from 3 to 4
                // for a plot point.
                context.DrawEllipse(color, null, new Point(0, 0),
                    ShapeCalculator.CalculateSize(_width, isSelected), ShapeCalculator.CalculateSize(_height, isSelected));
            }
            else
            {
                // An outline circle is stroked 1 unit wide, or 2 when selected, with no fill.
                var pen = new Pen(color,
                    ShapeCalculator.CalculateSize(1, isSelected));
                pen.Freeze();
                context.DrawEllipse(null, pen, new Point(0, 0),
                    ShapeCalculator.CalculateSize(_width, isSelected), ShapeCalculator.CalculateSize(_height, isSelected));
            }
        }

        public Rectangle Bounds()
        {
            // Radius 3 gives (-4,-4,8,8), and radius 6 gives (-7,-7,14,14).
            return new Rectangle((int) (-_width - 1), (int) (-_height - 1), (int) (_width * 2 + 2), (int) (_height * 2 + 2));
        }
    }

    internal class Star : IShape
    {
        private readonly double _radius;
        private readonly int _points;
        private readonly bool _filled;

        internal Star(double radius, int points, bool filled)
        {
            _radius = radius;
            _points = points;
            _filled = filled;
        }

        public void Draw(DrawingContext context, Brush color, bool isSelected)
        {
            var pen = new Pen(color,
                ShapeCalculator.CalculateSize(1, isSelected));
            pen.Freeze();
            var geometry = new StreamGeometry();

            using (StreamGeometryContext ctx = geometry.Open())
            {
                List<Point> points = StarPoints(_points, ShapeCalculator.CalculateSize(_radius, isSelected)).ToList();
                // The figure is closed, so the last inner vertex joins back to the first tip.
                // _filled sets whether the interior takes the brush.
                ctx.BeginFigure(points.First(), _filled, true);
                ctx.PolyLineTo(points.Skip(1).ToList(), true, false);
            }

            geometry.Freeze();
            // The brush is passed as fill, but it only paints figures begun with isFilled true;
            // unfilled stars show just the outline.
            context.DrawGeometry(color, pen, geometry);
        }

        /// <summary>
        /// Yields 2 × points vertices, switching between the full radius and half of it every
        /// π/points radians. For 5 points the step is 36°, giving 10 vertices. The first tip is at
        /// (0, radius), which is straight below the origin in WPF's downward y axis.
        /// </summary>
        private static IEnumerable<Point> StarPoints(int points, double radius)
        {
            double halfAngle = Math.PI / points;
            double halfRadius = radius / 2;

            var angle = 0.0;
            for (var i = 0; i < points; i++)
            {
                double x = Math.Sin(angle) * radius;
                double y = Math.Cos(angle) * radius;
                yield return new Point(x, y);
                angle += halfAngle;

                double x2 = Math.Sin(angle) * halfRadius;
                double y2 = Math.Cos(angle) * halfRadius;
                yield return new Point(x2, y2);
                angle += halfAngle;
            }
        }

        public Rectangle Bounds()
        {
            // Uses the unselected radius; radius 4 gives (-5,-5,10,10).
            return new Rectangle((int)(-_radius - 1), (int)(-_radius - 1), (int)(_radius * 2 + 2),
                (int)(_radius * 2 + 2));
        }
    }

    internal class UpTriangle : IShape
    {
        private readonly double _width;
        private readonly double _height;
        private readonly bool _filled;

        internal UpTriangle(double width, double height, bool filled)
        {
            _width = width;
            _height = height;
            _filled = filled;
        }

        public void Draw(DrawingContext context, Brush color, bool isSelected)
        {
            Draw(context, color, isSelected, 0, 0);
        }

        /// <summary>
        /// (x, y) is the centre. The base runs along y + height/2 and the apex sits at y −
        /// height/2, so in y-down coordinates the triangle points up.
        /// </summary>
        public void Draw(DrawingContext context, Brush color, bool isSelected, double x, double y)
        {
            double height = ShapeCalculator.CalculateSize(_height, isSelected);
            double width = ShapeCalculator.CalculateSize(_width, isSelected);

            var pen = new Pen(color,
                ShapeCalculator.CalculateSize(1, isSelected));
            pen.Freeze();
            var geometry = new StreamGeometry();

            using (StreamGeometryContext ctx = geometry.Open())
            {
                ctx.BeginFigure(new Point(x + (-width / 2), y + (height / 2)), _filled, true);
                ctx.LineTo(new Point(x + (width / 2), y + (height / 2)), true, false);
                ctx.LineTo(new Point(x, y - (height / 2)), true, false);
            }

            geometry.Freeze();
            context.DrawGeometry(color, pen, geometry);
        }

        public Rectangle Bounds()
        {
            // The int cast truncates toward zero. For width 5, (int)(-2.5) is -2, minus 1 gives
            // -3, and the width is 7, so the rectangle covers -3 to 4.
            return new Rectangle((int) (-_width / 2) - 1, (int) (-_height / 2) - 1, (int) _width + 2,
                (int) _height + 2);
        }
    }

    /// <summary>
    /// Mirrors UpTriangle: the flat edge is at −height/2 and the apex at +height/2, so the triangle
    /// points down. It has no offset overload.
    /// </summary>
    internal class DownTriangle : IShape
    {
        private readonly double _width;
        private readonly double _height;
        private readonly bool _filled;

        internal DownTriangle(double width, double height, bool filled)
        {
            _width = width;
            _height = height;
            _filled = filled;
        }

        public void Draw(DrawingContext context, Brush color, bool isSelected)
        {
            double height = ShapeCalculator.CalculateSize(_height, isSelected);
            double width = ShapeCalculator.CalculateSize(_width, isSelected);

            var pen = new Pen(color,
                ShapeCalculator.CalculateSize(1, isSelected));
            pen.Freeze();
            var geometry = new StreamGeometry();

            using (StreamGeometryContext ctx = geometry.Open())
            {
                ctx.BeginFigure(new Point(-width/2, -height/2), _filled, true);
                ctx.LineTo(new Point(width/2, -height/2), true, false);
                ctx.LineTo(new Point(0, height/2), true, false);
            }

            geometry.Freeze();
            context.DrawGeometry(color, pen, geometry);
        }

        public Rectangle Bounds()
        {
            // For the 5×15 injection marker this gives (-3,-8,7,17).
            return new Rectangle((int) (-_width / 2) - 1, (int) (-_height / 2) - 1, (int) _width + 2,
                (int) _height + 2);
        }
    }

    /// <summary>
    /// Two diagonals of a width × height box, drawn as stroked lines only, so the symbol has no
    /// fill.
    /// </summary>
    internal class Cross : IShape
    {
        private readonly double _width;
        private readonly double _height;

        internal Cross(double width, double height)
        {
            _width = width;
            _height = height;
        }

        public void Draw(DrawingContext context, Brush color, bool isSelected)
        {
            double height = ShapeCalculator.CalculateSize(_height, isSelected);
            double width = ShapeCalculator.CalculateSize(_width, isSelected);

            var pen = new Pen(color,
                ShapeCalculator.CalculateSize(1, isSelected));
            pen.Freeze();
            context.DrawLine(pen, new Point(-width/2, -height/2), new Point(width/2, height/2));
            context.DrawLine(pen, new Point(-width/2, height/2), new Point(width/2, -height/2));
        }

        public Rectangle Bounds()
        {
            return new Rectangle((int) (-_width / 2) - 1, (int) (-_height / 2) - 1, (int) _width + 2,
                (int) _height + 2);
        }
    }
}
