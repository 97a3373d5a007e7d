/*
 * Draws diagonal grid lines on a chart whose X and Y axes are both logarithmic, one line per whole
 * decade of the ratio x over y, each with a label and tooltip giving that ratio with an SI prefix
 * and unit. Every arrange pass clips to the layer's bounds and rebuilds the lines as DrawingVisual
 * children held in a private VisualCollection. Axis changes reach the lines through
 * InvalidateVisual, which also requests a new arrange. Each line keeps its geometry and text so
 * FindToolTip can hit-test pointer positions against them later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;
using Solrato.Platform20.Common.JalviRo.Component.Shapes;

namespace Solrato.Platform20.Common.JalviRo.Component.Layers
{
    internal class DiagonalGridLinesLayer : TwoAxisChartLayer
    {
        #region Dependency Properties

        /// <summary>
        /// Brush for both the lines and their labels; the default is a black SolidColorBrush.
        /// </summary>
        public static readonly DependencyProperty GridLineColorProperty
            = DependencyProperty.Register
            (
                "GridLineColor",
                typeof(Brush),
                typeof(DiagonalGridLinesLayer),
                new PropertyMetadata(new SolidColorBrush(Colors.Black))
            );

        /// <summary>
        /// Off by default; even when true, lines appear only if both axes are logarithmic.
        /// </summary>
        public static readonly DependencyProperty ShowDiagonalGridLinesProperty
            = DependencyProperty.Register
            (
                "ShowDiagonalGridLines",
                typeof(bool),
                typeof(DiagonalGridLinesLayer),
                new PropertyMetadata(false)
            );

        /// <summary>
        /// Appended after the SI prefix in each label; a null unit leaves just the number and
        /// prefix.
        /// </summary>
        public static readonly DependencyProperty DiagonalGridLinesUnitProperty
            = DependencyProperty.Register
            (
                "DiagonalGridLinesUnit",
                typeof(string),
                typeof(DiagonalGridLinesLayer),
                new PropertyMetadata(null)
            );

        #endregion

        #region Properties

        public Brush GridLineColor
        {
            get { return (Brush)GetValue(GridLineColorProperty); }
            set { SetValue(GridLineColorProperty, value); }
        }

        public bool ShowDiagonalGridLines
        {
            get { return (bool)GetValue(ShowDiagonalGridLinesProperty); }
            set { SetValue(ShowDiagonalGridLinesProperty, value); }
        }

        public string DiagonalGridLinesUnit
        {
            get { return (string)GetValue(DiagonalGridLinesUnitProperty); }
            set { SetValue(DiagonalGridLinesUnitProperty, value); }
        }

        #endregion

        /// <summary>
        /// Owns the line visuals; created with this layer as parent and exposed to WPF through
        /// VisualChildrenCount and GetVisualChild.
        /// </summary>
        private readonly VisualCollection _visualChildren = null;

        protected override int VisualChildrenCount
        {
            get
            {
                return _visualChildren.Count;
            }
        }

        internal override void UpdateAfterAxisChange()
        {
            // InvalidateVisual also invalidates arrange, so ArrangeOverride runs again and
            // rebuilds the lines for the new axis ranges.
            InvalidateVisual();
        }

        public DiagonalGridLinesLayer()
        {
            this._visualChildren = new VisualCollection(this);
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index < 0 || index >= _visualChildren.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            return _visualChildren[index];
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Lines are built on whole decades that can reach past the axis range, so the clip
            // cuts everything outside the layer's own area.
            Clip = new RectangleGeometry(new Rect(new Point(0.0, 0.0), new Point(finalSize.Width, finalSize.Height)));
            CreateLines(finalSize);
            return base.ArrangeOverride(finalSize);
        }

        private void CreateLines(Size size)
        {
            // Clearing first keeps each arrange from stacking lines on earlier ones; when the
            // early return below fires, the layer is left empty.
            this._visualChildren.Clear();

            if (!XAxis.Logarithmic || !YAxis.Logarithmic || !ShowDiagonalGridLines) { return; }

            // One frozen pen is shared by every line and label drawn in this pass.
            var pen = CurveShapes.SolidPen(GridLineColor, false);
            pen.Freeze();

            // Floor and Ceiling widen each axis to whole decades, so the loops below work in
            // integer base-10 exponents.
            var xAxisStartPos = Math.Floor(Math.Log(XAxis.Min, 10));
            var xAxisEndPos = Math.Ceiling(Math.Log(XAxis.Max, 10));
            var yAxisStartPos = Math.Floor(Math.Log(YAxis.Min, 10));
            var yAxisEndPos = Math.Ceiling(Math.Log(YAxis.Max, 10));
            
            // Lines starting on the bottom edge, rightmost first: the k-th starts at (xEnd-k,
            // yStart) and runs at slope 1 to the right edge, or to the top edge once yStart+k
            // passes yEnd, with its end x pulled back by the overshoot. Example with x decades
            // 0..3 and y decades 0..2: (2,0)-(3,1), (1,0)-(3,2), (0,0)-(2,2).
            var yPos = yAxisStartPos;
            for (var xPos = xAxisEndPos - 1d; xPos >= xAxisStartPos; xPos--)
            {
                yPos++;
                var adjustedY1 = Math.Min(yPos, yAxisEndPos);
                var adjustedX1 = xAxisEndPos - (yPos - adjustedY1);
                CreateLine(xPos, yAxisStartPos, adjustedX1, adjustedY1, pen, size);
            }

            // Lines starting on the left edge, from the top down; the strict > skips yStart
            // because the line through the bottom-left corner came from the first loop. The end
            // clamps to the right edge the same way, so every line keeps slope 1.
            var xPos2 = xAxisStartPos;
            for (var yPos2 = yAxisEndPos - 1d; yPos2 > yAxisStartPos; yPos2--)
            {
                xPos2++;
                var adjustedX0 = Math.Min(xPos2, xAxisEndPos);
                var adjustedY0 = yAxisEndPos - (xPos2 - adjustedX0);
                CreateLine(xAxisStartPos, yPos2, adjustedX0, adjustedY0, pen, size);
            }
        }

        private void CreateLine(double modelX0, double modelY0, double modelX1, double modelY1, Pen pen, Size size)
        {
            // Model coordinates are decade exponents; raising 10 to them gives the axis values
            // ToScreen expects.
            var expOfX0 = Math.Pow(10, modelX0);
            var expOfY0 = Math.Pow(10, modelY0);
            var expOfX1 = Math.Pow(10, modelX1);
            var expOfY1 = Math.Pow(10, modelY1);

            var screenX0 = XAxis.ToScreen(expOfX0, size.Width);
            var screenY0 = YAxis.ToScreen(expOfY0, size.Height);
            var screenX1 = XAxis.ToScreen(expOfX1, size.Width);
            var screenY1 = YAxis.ToScreen(expOfY1, size.Height);
            
            // If any corner maps to infinity the line cannot be drawn, so the whole line is
            // skipped.
            if (double.IsInfinity(screenX0) || double.IsInfinity(screenY0) || double.IsInfinity(screenX1) || double.IsInfinity(screenY1)) { return; }

            var line = Lines.Create(screenX0, screenY0, screenX1, screenY1);
            // The start point sets the label; both ends differ by the same number of decades, so x
            // minus y is the same anywhere on the line.
            var lineText = GetCurveTooltip(modelX0, modelY0);

            var visual = CreateVisualChild(line, lineText, pen, size);
            _visualChildren.Add(visual);
        }

        private DiagonalGridLine CreateVisualChild(ILine line, string lineText, Pen pen, Size size)
        {
            // The geometry is kept on the visual as well as drawn, so FindToolTip can hit-test the
            // exact stroke.
            var geometry = line.LineGeometry(size);
            var result = new DiagonalGridLine { Tooltip = lineText, Geometry = geometry };

            using (var context = result.RenderOpen())
            {
                context.DrawGeometry(null, pen, geometry);
                RenderLabelToContext(context, lineText, line, pen, size);
            }

            return result;
        }

        private void RenderLabelToContext(DrawingContext context, string lineText, ILine line, Pen pen, Size size)
        {
            // A null text, as GetCurveTooltip returns for ratios outside its prefix steps, leaves
            // the line without a label.
            if (string.IsNullOrEmpty(lineText))
            {
                return;
            }

            context.DrawGeometry(null, pen, TextGeometry(line, lineText, size));
        }

        private Geometry TextGeometry(ILine line, string lineText, Size size)
        {
            // The text is turned into geometry and stroked with the line's pen, so labels share
            // its color and width.
            var text = new TextMeasure(this).FormattedText(lineText);
            return Labels.CreateGeometry(TextAsLineLabel(text, line, size));
        }

        /// <summary>
        /// Places the label by the line's angle: a zero angle gives text turned by -90 degrees at
        /// XValue(0) on the top edge, an angle of ±90 gives level text on the right edge at YValue
        /// of the width, and other lines keep their own angle. Each branch sets Offset to minus the
        /// text width, with an extra term in the last case.
        /// </summary>
        internal static TextLabel TextAsLineLabel(FormattedText text, ILine line, Size size)
        {
            var angle = line.AngleInDegrees();

            if (Math.Abs(angle) < double.Epsilon)
            {
                return new TextLabel
                {
                    Text = text,
                    Position = new Point(line.XValue(0d), 0d),
                    Angle = -90d,
                    Offset = -text.Width
                };
            }

            if (Math.Abs(Math.Abs(angle) - 90d) < double.Epsilon)
            {
                return new TextLabel
                {
                    Text = text,
                    Position = new Point(size.Width, line.YValue(size.Width)),
                    Angle = 0d,
                    Offset = -text.Width
                };
            }

            // initialYValue holds XValue(0); at or past the width the line leaves through the
            // right edge, so the label is anchored there instead.
            var initialYValue = line.XValue(0d);

            if (initialYValue >= size.Width)
            {
                return new TextLabel
                {
                    Text = text,
                    Position = new Point(size.Width, line.YValue(size.Width)),
                    Angle = angle,
                    Offset = -text.Width
                };
            }

            // Adds text height over the tangent of the angle, capped at 150 for shallow lines.
            // Example: height 12 at 45 degrees adds 12, giving -(width + 12); near 0 degrees the
            // tangent shrinks and the cap holds the shift to 150.
            var offset = -(text.Width + Math.Min(150d, text.Height / Math.Tan(AngleInRadians(line))));
            
            return new TextLabel
            {
                Text = text,
                Position = new Point(initialYValue, 0d),
                Angle = angle,
                Offset = offset
            };
        }

        private static double AngleInRadians(ILine line)
        {
            // Multiplies by π/180; taking the absolute angle gives lines sloping either way the
            // same label shift.
            return 0.017453292519943295 * Math.Abs(line.AngleInDegrees());
        }

        public override string FindToolTip(Point position)
        {
            // A 2-unit pen widens the hit area around each thin line; the first visual whose
            // stroke contains the point supplies the tooltip, or null if none does.
            Pen hitDetectionPen = new Pen(null, 2d);
            var visual = _visualChildren.Cast<DiagonalGridLine>().FirstOrDefault((DiagonalGridLine l) => { return l.Geometry.StrokeContains(hitDetectionPen, position); });

            return visual?.Tooltip;
        }

        /// <summary>
        /// expX and expY are decade exponents, so their difference expKd is the base-10 log of x
        /// over y. Entries run from 0 down to -18 and the first whose exponent is at or below expKd
        /// is taken, leaving a number from 1 to 10000. Example: expKd -4 skips 0 and -3, takes -6
        /// and gives "100 µ" plus the unit; expKd 1 gives "10 " plus the unit; expKd 5 matches no
        /// step and returns null.
        /// </summary>
        private string GetCurveTooltip(double expX, double expY)
        {
            var prefixes = new Dictionary<double, string>
            {
                { 0d, "" },
                { -3d, "m" },
                { -6d, "µ" },
                { -9d, "n" },
                { -12d, "p" },
                { -15d, "f" },
                { -18d, "a" }
            };

            var expKd = expX - expY;
            // Casting to nullable pairs makes FirstOrDefault return null when nothing matches, so
            // the fallback pair with an empty prefix is used for differences below -18.
            var prefix = prefixes
                .Cast<KeyValuePair<double, string>?>()
                .FirstOrDefault(p => p.HasValue && expKd >= p.Value.Key)
                ?? new KeyValuePair<double, string>(-123.15, "");

            var prefixExponent = prefix.Key;
            var unit = prefix.Value + DiagonalGridLinesUnit;

            // Each check allows 0.001 of rounding; a difference five or more decades above the
            // chosen prefix falls through to null.
            if (Math.Abs(expKd - prefixExponent) < 0.001) { return "1 " + unit; }
            if (Math.Abs(expKd - prefixExponent - 1d) < 0.001) { return "10 " + unit; }
            if (Math.Abs(expKd - prefixExponent - 2d) < 0.001) { return "100 " + unit; }
            if (Math.Abs(expKd - prefixExponent - 3d) < 0.001) { return "1000 " + unit; }
            if (Math.Abs(expKd - prefixExponent - 4d) < 0.001) { return "10000 " + unit; }

            return null;
        }

        /// <summary>
        /// A line visual that remembers its tooltip text and stroke geometry for FindToolTip's hit
        /// test.
        /// </summary>
        internal class DiagonalGridLine : DrawingVisual
        {
            public string Tooltip { get; set; }
            public Geometry Geometry { get; set; }
        }
    }
}
