/*
 * Drag strategy that ignores every drag call, never reports dragging and requests no cursor, so it
 * acts as a strategy with no effect.
 */
using System.Windows;
using System.Windows.Input;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    internal class DoNothingStrategy : IMouseDragStrategy, ICursorSource
    {
        public void StartDrag(Point position) { }

        public void DragTo(Point position) { }

        public void EndDrag(Point position) { }

        public void CancelDrag() { }

        public bool IsDragging => false;

        public Cursor PreferredCursor => null;
    }
}
