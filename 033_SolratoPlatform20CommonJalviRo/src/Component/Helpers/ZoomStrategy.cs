/*
 * Drag strategy that lets the user drag out a rectangle and passes it to ChartArea.ZoomInToArea.
 * StartDrag begins the selection and adds its SelectionArea adorner to the chart. DragTo sets a
 * cross cursor and resizes the rectangle. EndDrag fixes the rectangle and hands it over, then
 * calls CancelDrag. Called alone, CancelDrag ends a drag without zooming by clearing the cursor
 * and removing the adorner.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using Solrato.Platform20.Common.JalviRo.Component.SubViews;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    internal class ZoomStrategy : IMouseDragStrategy, ICursorSource
    {
        private readonly ChartArea _chart;
        private readonly SelectionArea _selectionArea;

        public bool IsDragging => _selectionArea.IsSelecting;
        public Cursor PreferredCursor { get; private set; }

        internal ZoomStrategy(ChartArea chart)
        {
            _chart = chart;
            _selectionArea = new SelectionArea(_chart, _chart.SelectAreaColor, _chart.SelectAreaBorderColor);
        }

        public void StartDrag(Point position)
        {
            _selectionArea.StartSelecting(position);
            AdornerLayer.GetAdornerLayer(_chart).Add(_selectionArea);
        }

        public void DragTo(Point position)
        {
            PreferredCursor = Cursors.Cross;
            _selectionArea.UpdateSelecting(position);
        }

        public void EndDrag(Point position)
        {
            _selectionArea.EndSelecting(position);
            _chart.ZoomInToArea(_selectionArea.SelectedArea);
            CancelDrag();
        }

        public void CancelDrag()
        {
            PreferredCursor = null;
            AdornerLayer.GetAdornerLayer(_chart).Remove(_selectionArea);
        }
    }
}
