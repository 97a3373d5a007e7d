/*
 * An element that draws one chart point marker for the chosen Shape and Color. It holds a single
 * DrawingVisual as its child, rebuilt when either property changes, and sizes itself to the
 * shape's bounds from PointShapes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Component.Shapes;

namespace Solrato.Platform20.Common.JalviRo.Api
{
    public class PointView : FrameworkElement
    {
        readonly VisualCollection _visualChildren;
        /// <summary>
        /// VisualChildrenCount and GetVisualChild expose the collection to WPF, which needs them to
        /// render the DrawingVisual.
        /// </summary>
        protected override int VisualChildrenCount { get { return _visualChildren.Count; } }
        protected override Visual GetVisualChild(int index)
        {
            if (index < 0 || index >= _visualChildren.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            return _visualChildren[index];
        }

        public PointView()
        {
            // Passing this as the parent makes every visual added to the collection a child of
            // this element.
            _visualChildren = new VisualCollection(this);
        }

        /// <summary>
        /// Defaults to PlotPoint. AffectsMeasure re-runs MeasureOverride so that the element
        /// resizes to the new shape's bounds.
        /// </summary>
        public static readonly DependencyProperty ShapeProperty = DependencyProperty.Register("Shape", typeof(ChartPointShape), typeof(PointView), new FrameworkPropertyMetadata(ChartPointShape.PlotPoint, FrameworkPropertyMetadataOptions.AffectsMeasure, OnShapeChanged));
        public ChartPointShape Shape
        {
            get { return (ChartPointShape)GetValue(ShapeProperty); }
            set { SetValue(ShapeProperty, value); }
        }

        /// <summary>
        /// Both measure and arrange report the size of the shape's bounds and ignore the space
        /// offered.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            var rect = Component.Shapes.PointShapes.PointBounds(Shape);
            return new Size(rect.Width, rect.Height);
        }
        protected override Size ArrangeOverride(Size finalSize)
        {
            var rect = Component.Shapes.PointShapes.PointBounds(Shape);
            return new Size(rect.Width, rect.Height);
        }
        private static void OnShapeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var self = (PointView)d;
            self.CreateVisualChildren();
        }

        /// <summary>
        /// The shape is drawn in its own coordinates, and its bounds can start at a negative X or
        /// Y. Translating by (−rect.X, −rect.Y) moves the top-left of the bounds to (0,0), inside
        /// the reported size. Example: bounds at (−4,−4) shift by (4,4).
        /// </summary>
        private void CreateVisualChildren()
        {
            // Clearing first keeps exactly one child after repeated property changes.
            _visualChildren.Clear();

            var rightShadowVisual = new DrawingVisual();
            using (DrawingContext dc = rightShadowVisual.RenderOpen())
            {
                Component.Shapes.PointShapes.DrawPoint(dc, Shape, Color, false);
            }
            var rect = Component.Shapes.PointShapes.PointBounds(Shape);
            rightShadowVisual.Transform = new TranslateTransform(-rect.X, -rect.Y);
            _visualChildren.Add(rightShadowVisual);
        }

        /// <summary>
        /// Shares the Shape callback because the brush is drawn into the visual, so changing it
        /// requires a rebuild. The default brush is null.
        /// </summary>
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(Brush), typeof(PointView), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnShapeChanged));
        public Brush Color
        {
            get { return (Brush)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }
    }
}
