/*
 * Draws the drag-and-drop insert marker: a 3-pixel line along one edge of an item container, added
 * to the given adorner layer as soon as it is constructed. In a vertical list the line runs along
 * the top or bottom edge; otherwise it runs along the left or right edge. IsTopOrLeftHalf picks
 * the edge, and callers change it and then call InvalidateVisual to redraw. Remove takes the
 * adorner out of the same layer it was added to.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Solrato.Platform20.Common.Resources.DragAndDrop
{
    public class ItemsControlInsertAdorner : Adorner
    {
        /// <summary>
        /// Kept so Remove can take the adorner out of the layer it was added to.
        /// </summary>
        private readonly AdornerLayer _adornerLayer;
        private readonly Pen _pen;
        private readonly bool _isVertical;

        public bool IsTopOrLeftHalf { get; set; }

        public ItemsControlInsertAdorner(
            bool isTopOrLeftHalf,
            bool isVerticalList,
            UIElement adornedElement,
            AdornerLayer adornerLayer) : base(adornedElement)
        {
            if (adornerLayer == null)
            {
                throw new ArgumentNullException(nameof (adornerLayer));
            }
            
            IsTopOrLeftHalf = isTopOrLeftHalf;
            _adornerLayer = adornerLayer;
            _isVertical = isVerticalList;

            _adornerLayer.Add(this);
            // The brush is the application resource ElementFocusedBrush; TryFindResource gives
            // null when the resource is missing.
            _pen = new Pen((Brush)Application.Current.TryFindResource("ElementFocusedBrush"), 3);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (drawingContext == null)
            {
                throw new ArgumentNullException(nameof (drawingContext));
            }

            Point lineStartPoint, lineEndPoint;

            if (_isVertical)
            {
                GetHorizontalLineEndPoints(out lineStartPoint, out lineEndPoint);
            }
            else
            {
                GetVerticalLineEndPoints(out lineStartPoint, out lineEndPoint);
            }
            
            drawingContext.DrawLine(_pen, lineStartPoint, lineEndPoint);
        }

        /// <summary>
        /// Coordinates are in the adorned element's own space, so (0,0) is its top-left corner and
        /// RenderSize gives the far edges.
        /// </summary>
        private void GetHorizontalLineEndPoints(out Point lineStartPoint, out Point lineEndPoint)
        {
            if (IsTopOrLeftHalf)
            {
                lineStartPoint = new Point(0, 0);
                lineEndPoint = new Point(AdornedElement.RenderSize.Width, 0);
            }
            else
            {
                lineStartPoint = new Point(0, AdornedElement.RenderSize.Height);
                lineEndPoint =new Point(AdornedElement.RenderSize.Width, AdornedElement.RenderSize.Height);
            }
        }

        /// <summary>
        /// For side-by-side items the line stands at the left edge (x = 0) or the right edge (x =
        /// width), spanning the full height.
        /// </summary>
        private void GetVerticalLineEndPoints(out Point startPoint, out Point endPoint)
        {
            if (IsTopOrLeftHalf)
            {
                startPoint = new Point(0, 0);
                endPoint = new Point(0, AdornedElement.RenderSize.Height);
            }
            else
            {
                startPoint = new Point(AdornedElement.RenderSize.Width, 0);
                endPoint = new Point(AdornedElement.RenderSize.Width, AdornedElement.RenderSize.Height);
            }
        }
        
        public void Remove()
        {
            _adornerLayer.Remove(this);
        }
    }
}
