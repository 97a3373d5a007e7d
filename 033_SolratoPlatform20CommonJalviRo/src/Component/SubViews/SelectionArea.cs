/*
 * Draws a rubber-band rectangle over the adorned element while the user selects an area. Callers
 * use StartSelecting, then UpdateSelecting as the pointer moves, then EndSelecting; the updates do
 * nothing unless a selection is active. The end point is clamped to the element's bounds, but the
 * start point is not.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Solrato.Platform20.Common.JalviRo.Component.SubViews {
	internal class SelectionArea : Adorner {
		private readonly UIElement _element;
		private readonly Brush _color;
		private readonly Brush _borderColor;
		private Point _startPoint;
		private Rect _selectionRectangle;

		public bool IsSelecting { get; private set; }
		public Rect SelectedArea => new Rect(_selectionRectangle.TopLeft, _selectionRectangle.BottomRight);

		public SelectionArea(UIElement element, Brush color, Brush borderColor) : base(element) {
			_element = element;
			_color = color;
			_borderColor = borderColor;
			// has to be false else received mouse events are not what you want.
			IsHitTestVisible = false;
		}

		protected override void OnRender(DrawingContext drawingContext) {
			drawingContext.DrawRectangle(_color, new Pen(_borderColor, 1.5), _selectionRectangle);
		}

		/// <summary>
		/// This starts a zero-size rectangle; nothing new is drawn until the first UpdateSelecting
		/// calls InvalidateVisual.
		/// </summary>
		public void StartSelecting(Point position) {
			_startPoint = position;
			_selectionRectangle = new Rect(_startPoint, position);
			IsSelecting = true;
		}

		public void UpdateSelecting(Point position) {
			if (!IsSelecting) {
				return;
			}
			UpdateSelectionArea(position);
			InvalidateVisual();
		}

		/// <summary>
		/// The final rectangle is stored but not redrawn here.
		/// </summary>
		public void EndSelecting(Point position) {
			if (!IsSelecting) {
				return;
			}
			IsSelecting = false;
			UpdateSelectionArea(position);
		}

		/// <summary>
		/// For example, on a 200 by 100 element an end point of (250, -10) is clamped to (200, 0).
		/// </summary>
		private void UpdateSelectionArea(Point endPosition) {
			var elementSize = _element.RenderSize;
			var x = Math.Min(elementSize.Width, Math.Max(0, endPosition.X));
			var y = Math.Min(elementSize.Height, Math.Max(0, endPosition.Y));
			_selectionRectangle = new Rect(_startPoint, new Point(x, y));
		}
	}
}
