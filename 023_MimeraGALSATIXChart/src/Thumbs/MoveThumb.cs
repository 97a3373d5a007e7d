/*
 * Moves the ContentControl held in this thumb's DataContext across a Canvas while the thumb is
 * dragged. Each drag delta is rotated by the item's RotateTransform, when it has one, and added to
 * the item's Canvas.Left and Top. The result is passed through IDragableElement.GetNextValidPoint
 * before being stored. A double-click sets a flag that makes the next delta be skipped.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart.Thumbs
{
    public class MoveThumb : Thumb
    {
        private ContentControl designerItem;
        /// <summary>
        /// Set by a double-click and cleared after the next drag delta, whether or not that delta
        /// moved the item.
        /// </summary>
        private bool doubleClicked;
        private RotateTransform rotateTransform;

        public MoveThumb()
        {
            DragStarted += MoveThumbDragStarted;
            DragDelta += MoveThumbDragDelta;
            MouseDoubleClick += MoveThumbMouseDoubleClick;
        }

        private void MoveThumbMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            doubleClicked = true;
        }

        private void MoveThumbDragStarted(object sender,
                                          DragStartedEventArgs e)
        {
            // The item is captured once at drag start. A DataContext that is not a ContentControl
            // leaves it null, and then deltas do nothing.
            designerItem = DataContext as ContentControl;

            if (designerItem != null)
            {
                rotateTransform = designerItem.RenderTransform as RotateTransform;
            }
        }

        private void MoveThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            if (designerItem != null)
            {
                IDragableElement dragableElement = designerItem as IDragableElement;

                // A move needs the item to implement IDragableElement with CanDrag true.
                if (dragableElement != null && dragableElement.CanDrag && !doubleClicked)
                {
                    Point transformedDragVector = new Point(e.HorizontalChange, e.VerticalChange);
                    if (rotateTransform != null)
                        transformedDragVector = rotateTransform.Transform(transformedDragVector);

                    // This is the proposed position before snapping. The item needs Canvas.Left
                    // and Top to be set, because when unset they read as NaN.
                    Point dragTargetOldPosition = new Point(Canvas.GetLeft(designerItem) + transformedDragVector.X, Canvas.GetTop(designerItem) + transformedDragVector.Y);
                    Point dragTargetNewPosition = dragableElement.GetNextValidPoint(dragTargetOldPosition);
                    Canvas.SetLeft(designerItem, dragTargetNewPosition.X);
                    Canvas.SetTop(designerItem, dragTargetNewPosition.Y);
                }
                doubleClicked = false;
            }
        }
    }
}
