/*
 * Draws each IChartBoundary as a full-width horizontal or full-height vertical line, one
 * DrawingVisual per boundary, and lets the user drag lines that allow it. Assigning BoundaryLines
 * rebuilds the visuals. A boundary property change, a hover or drag change, an axis change or a
 * new layer size sets NeedUpdate and invalidates arrange, and ArrangeOverride then redraws only
 * the flagged visuals. The drag strategies turn pointer coordinates into model positions through
 * the axis and call AutoScale when a drag ends or is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;
using Solrato.Platform20.Common.JalviRo.Component.Shapes;

namespace Solrato.Platform20.Common.JalviRo.Component.Layers {
	public class BoundaryLinesLayer : TwoAxisChartLayer {
		private readonly VisualCollection _visualChildren;
		private Size _oldSize;
		/// <summary>
		/// This default brush, and the red one below, is created once at registration and is shared
		/// by every layer that does not set its own.
		/// </summary>
		public static readonly DependencyProperty DraggableMouseOverColorProperty = DependencyProperty.Register(nameof(DraggableMouseOverColor), typeof(Brush), typeof(BoundaryLinesLayer), new PropertyMetadata(new SolidColorBrush(Colors.Orange)));
		public static readonly DependencyProperty DraggableDraggingColorProperty = DependencyProperty.Register(nameof(DraggableDraggingColor), typeof(Brush), typeof(BoundaryLinesLayer), new PropertyMetadata(new SolidColorBrush(Colors.Red)));

		protected override int VisualChildrenCount => _visualChildren.Count;

		public Brush DraggableMouseOverColor {
			get => (Brush) GetValue(DraggableMouseOverColorProperty);
			set => SetValue(DraggableMouseOverColorProperty, value);
		}

		public Brush DraggableDraggingColor {
			get => (Brush) GetValue(DraggableDraggingColorProperty);
			set => SetValue(DraggableDraggingColorProperty, value);
		}

		/// <summary>
		/// Only assigning a different list raises OnLinesChanged and rebuilds the visuals; adding
		/// to or removing from the current list does not.
		/// </summary>
		public List<IChartBoundary> BoundaryLines {
			get => (List<IChartBoundary>) GetValue(BoundaryLinesProperty);
			set => SetValue(BoundaryLinesProperty, value);
		}

		public static readonly DependencyProperty BoundaryLinesProperty = DependencyProperty.Register(
			nameof(BoundaryLines),
			typeof(List<IChartBoundary>),
			typeof(BoundaryLinesLayer),
			new PropertyMetadata(new List<IChartBoundary>(), OnLinesChanged));

		private static void OnLinesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			((BoundaryLinesLayer) d).BoundaryLinesUpdated();
		}

		/// <summary>
		/// The first hovered visual picks the cursor: SizeNS for a horizontal line, SizeWE for a
		/// vertical one, and null when nothing is hovered.
		/// </summary>
		public override Cursor PreferredCursor =>
			_visualChildren.Cast<BoundaryLineVisual>().Where(line => line.MouseOver)
				.Select(line => line.Horizontal ? DragHorizontalBoundaryLineStrategy.DragCursor : DragVerticalBoundaryLineStrategy.DragCursor).FirstOrDefault();

		public BoundaryLinesLayer() {
			_visualChildren = new VisualCollection(this);
		}

		/// <summary>
		/// A horizontal line holds a Y value, so the X range takes only vertical lines and the Y
		/// range only horizontal ones; hidden lines are skipped, and a logarithmic axis uses
		/// FromPositiveValues.
		/// </summary>
		public override Range LayerDataRange(bool horizontal) {
			var values =
			from l
				in BoundaryLines.Where(l => l.Visible)
			where l.Horizontal != horizontal
			select l.Position;
			return (horizontal && XAxis.Logarithmic || !horizontal && YAxis.Logarithmic) ? Range.FromPositiveValues(values) : Range.FromValues(values);
		}

		internal override void UpdateAfterAxisChange() {
			InvalidateAllLines();
		}

		/// <summary>
		/// Flags every visual so that the next arrange pass redraws all of them, as an axis change
		/// or a resize moves every line.
		/// </summary>
		private void InvalidateAllLines() {
			foreach (var boundaryLineVisual in _visualChildren.Cast<BoundaryLineVisual>()) {
				boundaryLineVisual.NeedUpdate = true;
			}
			InvalidateArrange();
		}

		/// <summary>
		/// Counts any boundary, including hidden ones.
		/// </summary>
		public override bool IsAxisUsed(Axis axis) {
			return base.IsAxisUsed(axis) || NonNullBoundaries.Any();
		}


		private void BoundaryLinesUpdated() {
			CreateVisualChildren();
		}

		private IEnumerable<IChartBoundary> NonNullBoundaries => BoundaryLines ?? Enumerable.Empty<IChartBoundary>();

		/// <summary>
		/// The old visuals are removed and disposed before new ones are made, so they unsubscribe
		/// from PropertyChanged and stop invalidating this layer. A null list gives no visuals.
		/// </summary>
		private void CreateVisualChildren() {
			var oldVisuals = _visualChildren.Cast<BoundaryLineVisual>().ToList();
			_visualChildren.Clear();
			oldVisuals.ForEach(v => v.Dispose());
			foreach (var line in NonNullBoundaries) {
				var visual = new BoundaryLineVisual(this, line);
				_visualChildren.Add(visual);
			}
			InvalidateArrange();
		}

		/// <summary>
		/// A size change forces a full redraw because line lengths and screen positions depend on
		/// finalSize. NeedUpdate is cleared on every child, whether or not it was redrawn.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize) {
			if (!Equals(_oldSize, finalSize)) {
				InvalidateAllLines();
			}
			_oldSize = finalSize;
			foreach (var child in _visualChildren.Cast<BoundaryLineVisual>()) {
				if (child.NeedUpdate) {
					UpdateLine(child, finalSize);
				}
				child.NeedUpdate = false;
			}

			return base.ArrangeOverride(finalSize);
		}

		/// <summary>
		/// RenderOpen replaces the visual's drawing, so a hidden line ends up empty. Every path
		/// calls Updated, which reports back to the boundary.
		/// </summary>
		private void UpdateLine(BoundaryLineVisual line, Size size) {
			using (var dc = line.RenderOpen()) {
				if (!line.Line.Visible) {
					line.Updated();
					return;
				}
				// A position outside the axis range gets no drawing and a null Geometry, so
				// IsHitPoint returns false for it.
				if (line.Horizontal && !YAxis.Contains(line.Position) || !line.Horizontal && !XAxis.Contains(line.Position)) {
					line.Geometry = null;
					line.Updated();
					return;
				}
				if (line.Horizontal) {
					// For example, with a height of 200 the line runs from (0, y) to (size.Width,
					// y), where y is the screen value from YAxis.ToScreen.
					var y = YAxis.ToScreen(line.Position, size.Height);
					var p1 = new Point(0, y);
					var p2 = new Point(size.Width, y);
					line.Geometry = new LineGeometry(p1, p2);
					new SnapToPixelLineDrawer(dc).DrawLine(line.Pen, p1, p2);
				}
				else {
					var x = XAxis.ToScreen(line.Position, size.Width);
					var p1 = new Point(x, 0);
					var p2 = new Point(x, size.Height);
					line.Geometry = new LineGeometry(p1, p2);
					new SnapToPixelLineDrawer(dc).DrawLine(line.Pen, p1, p2);
				}
				line.Updated();
			}
		}

		/// <summary>
		/// Only one visual can be chosen, so at most one is flagged as hovered; when no line is
		/// hit, Equals(null, child) clears every flag.
		/// </summary>
		internal override void LayerOnMouseMove() {
			var line = LineAt(Mouse.GetPosition(this), VisibleAndDraggable);
			foreach (var child in _visualChildren.Cast<BoundaryLineVisual>()) {
				child.MouseOver = Equals(line, child);
			}
		}

		/// <summary>
		/// Returns null when no visible draggable line is under the pointer, otherwise a strategy
		/// that matches the line's orientation.
		/// </summary>
		internal override IMouseDragStrategy FindLayerDragStrategy(Point position) {
			var line = LineAt(Mouse.GetPosition(this), VisibleAndDraggable);
			if (line == null) {
				return null;
			}
			return line.Horizontal ? new DragHorizontalBoundaryLineStrategy(this, line) : new DragVerticalBoundaryLineStrategy(this, line);
		}

		private static bool VisibleAndDraggable(BoundaryLineVisual l) {
			return l.Line.IsMouseDragEnabled && l.Line.Visible;
		}

		/// <summary>
		/// Any visible line can give a tooltip, whether it is draggable or not.
		/// </summary>
		public override string FindToolTip(Point position) {
			var line = LineAt(position, l => l.Line.Visible);
			return line?.Line.Tooltip;
		}

		/// <summary>
		/// The first match in child order wins when lines overlap.
		/// </summary>
		private BoundaryLineVisual LineAt(Point position, Predicate<BoundaryLineVisual> filter) {
			return _visualChildren.Cast<BoundaryLineVisual>().Where(l => filter(l)).FirstOrDefault(line => line.IsHitPoint(position));
		}

		protected override Visual GetVisualChild(int index) {
			if (index < 0 || index >= _visualChildren.Count) {
				throw new ArgumentOutOfRangeException(nameof(index));
			}
			return _visualChildren[index];
		}

		/// <summary>
		/// Drags a horizontal line by turning the pointer's Y into a model value through YAxis and
		/// ActualHeight. Each Position write updates the boundary and schedules a redraw.
		/// </summary>
		internal class DragHorizontalBoundaryLineStrategy : IMouseDragStrategy, ICursorSource {
			private readonly BoundaryLinesLayer _layer;
			private readonly BoundaryLineVisual _line;
			public bool IsDragging => _line.Dragging;
			public Cursor PreferredCursor { get; private set; }
			internal static readonly Cursor DragCursor = Cursors.SizeNS;

			public DragHorizontalBoundaryLineStrategy(BoundaryLinesLayer layer, BoundaryLineVisual line) {
				_layer = layer;
				_line = line;
			}

			public void StartDrag(Point position) {
				_line.Dragging = true;
				_line.Position = _layer.YAxis.ToModel(position.Y, _layer.ActualHeight);
				PreferredCursor = DragCursor;
			}

			public void DragTo(Point position) {
				_line.Position = _layer.YAxis.ToModel(position.Y, _layer.ActualHeight);
			}

			public void EndDrag(Point position) {
				_line.Position = _layer.YAxis.ToModel(position.Y, _layer.ActualHeight);
				CancelDrag();
			}

			/// <summary>
			/// Cancelling keeps the last position set by DragTo and does not restore the start
			/// value. AutoScale lets the axis ranges take in the new position through
			/// LayerDataRange.
			/// </summary>
			public void CancelDrag() {
				PreferredCursor = null;
				_line.Dragging = false;
				_layer.AutoScale();
			}
		}

		/// <summary>
		/// Mirrors the horizontal strategy, using X, XAxis and ActualWidth.
		/// </summary>
		internal class DragVerticalBoundaryLineStrategy : IMouseDragStrategy, ICursorSource {
			private readonly BoundaryLinesLayer _layer;
			private readonly BoundaryLineVisual _line;
			public bool IsDragging => _line.Dragging;
			public Cursor PreferredCursor { get; private set; }
			internal static readonly Cursor DragCursor = Cursors.SizeWE;

			public DragVerticalBoundaryLineStrategy(BoundaryLinesLayer layer, BoundaryLineVisual line) {
				_layer = layer;
				_line = line;
			}

			public void StartDrag(Point position) {
				_line.Dragging = true;
				_line.Position = _layer.XAxis.ToModel(position.X, _layer.ActualWidth);
				PreferredCursor = DragCursor;
			}

			public void DragTo(Point position) {
				_line.Position = _layer.XAxis.ToModel(position.X, _layer.ActualWidth);
			}

			public void EndDrag(Point position) {
				_line.Position = _layer.XAxis.ToModel(position.X, _layer.ActualWidth);
				CancelDrag();
			}

			public void CancelDrag() {
				PreferredCursor = null;
				_line.Dragging = false;
				_layer.AutoScale();
			}
		}

		/// <summary>
		/// Holds the drawing state for one boundary. Horizontal is read only once, in the
		/// constructor. Dispose must be called to detach the PropertyChanged handler.
		/// </summary>
		internal class BoundaryLineVisual : DrawingVisual, IDisposable {
			private readonly BoundaryLinesLayer _layer;
			private bool _mouseOver;
			private bool _dragging;
			internal IChartBoundary Line { get; }
			internal LineGeometry Geometry { get; set; }
			public bool Horizontal { get; }

			/// <summary>
			/// Dashed and excluded shapes get pens from CurveShapes; every other shape gets a solid
			/// pen.
			/// </summary>
			private Pen GetPen(Brush brush, double thickness) {
				switch (Line.Shape) {
					case ChartCurveShape.LargeDistanceDashed:
						return CurveShapes.LargeDistanceDashedPen(brush, thickness);
					case ChartCurveShape.MediumDistanceDashed:
						return CurveShapes.MediumDistanceDashedPen(brush, thickness);
					case ChartCurveShape.LineExcluded:
						return CurveShapes.ExcludedMarkerPen(brush, thickness);
					default:
						return new Pen(brush, thickness);
				}
			}

			/// <summary>
			/// Dragging takes priority over hover, and hover over the boundary's own colour.
			/// Thickness is always 1, and each pen is frozen.
			/// </summary>
			internal Pen Pen {
				get {
					if (Dragging) {
						var pen = GetPen(_layer.DraggableDraggingColor, 1);
						pen.Freeze();
						return pen;
					}
					if (MouseOver) {
						var pen = GetPen(_layer.DraggableMouseOverColor, 1);
						pen.Freeze();
						return pen;
					}
					else {
						var pen = GetPen(Line.Color, 1);
						pen.Freeze();
						return pen;
					}
				}
			}

			/// <summary>
			/// When the value does not change, the setter returns early so that no redraw or
			/// arrange is queued.
			/// </summary>
			public bool MouseOver {
				get => _mouseOver;
				set {
					if (_mouseOver == value) {
						return;
					}
					_mouseOver = value;
					NeedUpdate = true;
					_layer.InvalidateArrange();
				}
			}

			public bool Dragging {
				get => _dragging;
				set {
					if (_dragging == value) {
						return;
					}
					_dragging = value;
					NeedUpdate = true;
					_layer.InvalidateArrange();
				}
			}

			public bool NeedUpdate { get; set; } = true;

			public double Position {
				get => Line.Position;
				set {
					Line.Position = value;
					NeedUpdate = true;
					_layer.InvalidateArrange();
				}
			}

			public BoundaryLineVisual(BoundaryLinesLayer layer, IChartBoundary line) {
				Line = line;
				_layer = layer;
				Horizontal = line.Horizontal;
				Line.PropertyChanged += PropertyUpdated;
			}

			/// <summary>
			/// A DummyPositionForUpdate change is ignored; any other property name flags a redraw.
			/// </summary>
			private void PropertyUpdated(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
				if (e.PropertyName.Equals(nameof(Line.DummyPositionForUpdate))) {
					return;
				}
				NeedUpdate = true;
				_layer.InvalidateArrange();
			}

			/// <summary>
			/// The 5-wide pen gives roughly 2.5 pixels of tolerance on each side of the line.
			/// </summary>
			public bool IsHitPoint(Point position) {
				return Geometry?.StrokeContains(new Pen(null, 5), position) ?? false;
			}

			public void Dispose() {
				Line.PropertyChanged -= PropertyUpdated;
			}

			public void Updated() {
				Line.PositionUpdated();
			}
		}
	}
}
