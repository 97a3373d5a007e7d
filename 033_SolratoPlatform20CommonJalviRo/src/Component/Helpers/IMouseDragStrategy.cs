/*
 * Internal drag handler with start, move, end and cancel steps, an IsDragging flag, and a
 * preferred cursor from ICursorSource.
 */
using System.Windows;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers {
    internal interface IMouseDragStrategy : ICursorSource  {
        void StartDrag(Point position);

        void DragTo(Point position);

        void EndDrag(Point position);

        void CancelDrag();

        bool IsDragging { get; }
    }
}
