/*
 * Draws decoration over an element at its desired size: an optional dashed rounded outline and a
 * shaded circle centred on each of the element's four corners. Nothing is drawn beyond what
 * OnRender paints, and the outline choice is fixed when the adorner is built.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    public class SimpleTextBoxAdorner : Adorner
    {
        /// <summary>
        /// Set once in the constructor; when false, only the four corner circles are drawn.
        /// </summary>
        readonly bool showRectangle;
        public SimpleTextBoxAdorner(UIElement adornedElement, bool showRect)
            : base(adornedElement)
        {
            showRectangle = showRect;
        }

        #region Render Override
        protected override void OnRender(DrawingContext drawingContext)
        {
            // The Rect starts at the origin, so for a 100x20 element the corners are (0,0),
            // (100,0), (0,20) and (100,20).
            var adornedElementRect = new Rect(AdornedElement.DesiredSize);

            var renderPen = new Pen(Brushes.Black, 1.0) { DashStyle = DashStyles.Dash };
            const double renderRadius = 5.0;
            // The check comes before any drawing call, so a null context draws nothing.
            if (drawingContext == null)
            {
                throw new ArgumentNullException("drawingContext");
            }
            if (showRectangle)
            {
                // Both corner radii are 5, matching the circle size below.
                drawingContext.DrawRoundedRectangle(null, renderPen,
                                                     new Rect(0, 0, AdornedElement.DesiredSize.Width, AdornedElement.DesiredSize.Height)
                                                     , renderRadius, renderRadius);
            }
            var ellipsePen = new Pen(new SolidColorBrush(Colors.DarkGray), 1.0);

            var gsCollection = new GradientStopCollection();
            var gs = new GradientStop(Colors.White, 0.0);

            var gs2 = new GradientStop(Colors.LightBlue, 0.80);
            gsCollection.Add(gs);
            gsCollection.Add(gs2);
            // Moving the centre and gradient origin to 0.2,0.2 shifts the white spot toward the
            // top-left, and beyond the 0.8 stop the light blue fills the rest.
            var solidColorBrush = new RadialGradientBrush
                                  {
                                      Center = new Point(0.2, 0.2),
                                      GradientOrigin = new Point(0.2, 0.2),
                                      GradientStops = gsCollection
                                  };

            // Draw a circle at each corner. 
            drawingContext.DrawEllipse(solidColorBrush, ellipsePen, adornedElementRect.TopLeft, renderRadius - 1, renderRadius - 1);
            // Each circle has radius 4 (renderRadius - 1) and is centred on a corner, so about
            // half of it lies outside the element.
            drawingContext.DrawEllipse(solidColorBrush, ellipsePen, adornedElementRect.TopRight, renderRadius - 1, renderRadius - 1);
            drawingContext.DrawEllipse(solidColorBrush, ellipsePen, adornedElementRect.BottomLeft, renderRadius - 1, renderRadius - 1);
            drawingContext.DrawEllipse(solidColorBrush, ellipsePen, adornedElementRect.BottomRight, renderRadius - 1, renderRadius - 1);
        }
        #endregion
    }
}
