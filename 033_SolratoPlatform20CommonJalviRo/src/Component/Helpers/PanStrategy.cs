/*
 * Turns mouse drags into pan calls. StartDrag records the position and starts the pan, each DragTo
 * passes the movement since the previous position, and EndDrag applies the last movement before
 * finishing as CancelDrag does.
 */
using System.Windows;
using System.Windows.Input;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    internal class PanStrategy : IMouseDragStrategy, ICursorSource
    {
        private Point _lastPosition;
        private readonly IPannable _pannable;

        public bool IsDragging { get; private set; }

        public Cursor PreferredCursor
        {
            get { return _pannable.PreferredCursor; }
        }

        public PanStrategy(IPannable pannable)
        {
            _pannable = pannable;
        }

        public void StartDrag(Point position)
        {
            _lastPosition = position;
            IsDragging = true;
            _pannable.PanStarted();
        }

        public void DragTo(Point position)
        {
            // The delta is the old position minus the new one, so dragging right by 5 px passes dx
            // = -5.
            _pannable.Pan(_lastPosition.X - position.X, _lastPosition.Y - position.Y);
            _lastPosition = position;
        }

        public void EndDrag(Point position)
        {
            DragTo(position);
            CancelDrag();
        }

        public void CancelDrag()
        {
            _pannable.PanEnded();
            IsDragging = false;
        }
    }
}
