/*
 * Drag strategy that lets the user drag out a rectangle over a chart and hands it to the chart as
 * a selected area. StartDrag begins the selection and shows its SelectionArea adorner. DragTo sets
 * a cross cursor and resizes the rectangle. EndDrag fixes the rectangle, passes it to
 * ChartArea.SelectArea, then calls CancelDrag to clear the cursor and remove the adorner.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using Solrato.Platform20.Common.JalviRo.Component.SubViews;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    internal class AreaSelectStrategy : IMouseDragStrategy, ICursorSource
    {
        private readonly ChartArea _chart;
        private readonly SelectionArea _selectionArea;

        public bool IsDragging => _selectionArea.IsSelecting;
        public Cursor PreferredCursor { get; private set; }

        internal AreaSelectStrategy(ChartArea chart)
        {
            _chart = chart;
            _selectionArea = new SelectionArea(_chart, _chart.SelectAreaColor, _chart.SelectAreaBorderColor);
        }

        public void StartDrag(Point position)
        {
            _selectionArea.StartSelecting(position);
            // Needs an adorner layer above the chart, because GetAdornerLayer returns null when
            // there is none.
            AdornerLayer.GetAdornerLayer(_chart)
                        .Add(_selectionArea);
        }

        public void DragTo(Point position)
        {
            PreferredCursor = Cursors.Cross;
            _selectionArea.UpdateSelecting(position);
        }

        public void EndDrag(Point position)
        {
            _selectionArea.EndSelecting(position);
            _chart.SelectArea(_selectionArea.SelectedArea);
            CancelDrag();
        }

        public void CancelDrag()
        {
            PreferredCursor = null;
            AdornerLayer.GetAdornerLayer(_chart)
                        .Remove(_selectionArea);
        }
    }
}
