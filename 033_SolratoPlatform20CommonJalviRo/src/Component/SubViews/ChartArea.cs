/*
 * A WPF Grid that hosts chart layers as its visual children and turns mouse input into zooming,
 * panning, area selection and clicks on its axes. Wheel and drag input change ZoomableXAxes and
 * ZoomableYAxes by pixel math, while each DynamicAxes view is asked for its new min/max. After
 * every such change the dynamic axis views and text views are invalidated so they redraw. A drag
 * starts on left mouse down and ends on mouse up, where a short movement counts as a click passed
 * to every layer. Zooming to an area pushes state onto a zoom stack, which a double click pops;
 * when nothing is restored, every axis is fitted to its layers' data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.JalviRo.Component.AxisViews;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;
using Solrato.Platform20.Common.JalviRo.Component.Layers;

namespace Solrato.Platform20.Common.JalviRo.Component.SubViews {
	public class ChartArea : Grid {
		public static readonly DependencyProperty SelectAreaColorProperty = DependencyProperty.Register("SelectAreaColor", typeof(Brush), typeof(ChartArea), new PropertyMetadata(new SolidColorBrush(Colors.Black)));
		public static readonly DependencyProperty SelectAreaBorderColorProperty = DependencyProperty.Register("SelectAreaBorderColor", typeof(Brush), typeof(ChartArea), new PropertyMetadata(new SolidColorBrush(Colors.Black) { Opacity = 0.2 }));
		public static readonly DependencyProperty ZoomableYAxesProperty = DependencyProperty.Register("ZoomableYAxes", typeof(List<Axis>), typeof(ChartArea), new PropertyMetadata(new List<Axis>()));
		public static readonly DependencyProperty ZoomableXAxesProperty = DependencyProperty.Register("ZoomableXAxes", typeof(List<Axis>), typeof(ChartArea), new PropertyMetadata(new List<Axis>()));
		public static readonly DependencyProperty DynamicAxesProperty = DependencyProperty.Register("DynamicAxes", typeof(List<DynamicAxisView>), typeof(ChartArea), new PropertyMetadata(new List<DynamicAxisView>()));
		public static readonly DependencyProperty DynamicAxesTextProperty = DependencyProperty.Register("DynamicAxesText", typeof(List<DynamicAxisTextView>), typeof(ChartArea), new PropertyMetadata(new List<DynamicAxisTextView>()));
		public static readonly DependencyProperty ZoomingProperty = DependencyProperty.Register("Zooming", typeof(ChartZooming), typeof(ChartArea), new PropertyMetadata(null, OnZoomingChanged));
		/// <summary>
		/// Percent of the data range added as padding when fitting: Left/Right apply to X axes and
		/// Bottom/Top to Y axes.
		/// </summary>
		public static readonly DependencyProperty ZoomToFitMarginsInPercentProperty = DependencyProperty.Register("ZoomToFitMarginsInPercent", typeof(Thickness), typeof(ChartArea), new PropertyMetadata(new Thickness(0)));
		/// <summary>
		/// Consulted only when no layer offers its own drag strategy at the press position.
		/// </summary>
		public static readonly DependencyProperty DragModeProperty = DependencyProperty.Register("DragMode", typeof(ChartDragMode), typeof(ChartArea), new PropertyMetadata(ChartDragMode.Zoom));

		public Brush SelectAreaColor {
			get { return (Brush)GetValue(SelectAreaColorProperty); }
			set { SetValue(SelectAreaColorProperty, value); }
		}

		public Brush SelectAreaBorderColor {
			get { return (Brush)GetValue(SelectAreaBorderColorProperty); }
			set { SetValue(SelectAreaBorderColorProperty, value); }
		}

		public List<Axis> ZoomableYAxes {
			get { return (List<Axis>)GetValue(ZoomableYAxesProperty); }
			set { SetValue(ZoomableYAxesProperty, value); }
		}

		public List<Axis> ZoomableXAxes {
			get { return (List<Axis>)GetValue(ZoomableXAxesProperty); }
			set { SetValue(ZoomableXAxesProperty, value); }
		}

		public List<DynamicAxisView> DynamicAxes {
			get { return (List<DynamicAxisView>)GetValue(DynamicAxesProperty); }
			set { SetValue(DynamicAxesProperty, value); }
		}

		public List<DynamicAxisTextView> DynamicAxesText {
			get { return (List<DynamicAxisTextView>)GetValue(DynamicAxesTextProperty); }
			set { SetValue(DynamicAxesTextProperty, value); }
		}

		public ChartZooming Zooming {
			get { return (ChartZooming)GetValue(ZoomingProperty); }
			set { SetValue(ZoomingProperty, value); }
		}

		public Thickness ZoomToFitMarginsInPercent {
			get { return (Thickness)GetValue(ZoomToFitMarginsInPercentProperty); }
			set { SetValue(ZoomToFitMarginsInPercentProperty, value); }
		}

		public ChartDragMode DragMode {
			get { return (ChartDragMode)GetValue(DragModeProperty); }
			set { SetValue(DragModeProperty, value); }
		}

		private readonly ToolTip _toolTip = new ToolTip();
		/// <summary>
		/// Receives a state after each zoom-to-area, is popped by a double click, and is cleared by
		/// a full ZoomToFit.
		/// </summary>
		private readonly ZoomStack _zoomStack = new ZoomStack();

		/// <summary>
		/// Never null: between drags it holds a DoNothingStrategy, so move and up handlers can call
		/// it unconditionally.
		/// </summary>
		private IMouseDragStrategy _dragStrategy = new DoNothingStrategy();
		/// <summary>
		/// Recorded for every button press and compared on release to tell a click from a drag.
		/// </summary>
		private Point _mouseDownPosition;

		/// <summary>
		/// Detaches the previous ChartZooming by nulling its handler and gives the new one a
		/// ZoomHandler bound to this area, so only the current object drives it.
		/// </summary>
		private static void OnZoomingChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
			if (args.OldValue is ChartZooming oldZooming) {
				oldZooming.Zooming = null;
			}

			if (args.NewValue is ChartZooming newZooming) {
				newZooming.Zooming = new ZoomHandler((ChartArea)obj);
			}
		}

		/// <summary>
		/// A new size changes the pixel-to-model mapping, so dynamic axis views must redraw.
		/// </summary>
		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo) {
			InvalidateDynamicAxes();
			base.OnRenderSizeChanged(sizeInfo);
		}

		protected override void OnMouseWheel(MouseWheelEventArgs e) {
			var mousePosition = e.GetPosition(this);
			// A positive delta builds a rectangle 0.9 times the area size (zoom in); any other
			// delta uses 1/0.9, about 1.11 times. For example, a 500x300 area gives 450x270.
			var zoomRect = GetZoomRectangle(e.Delta > 0 ? 0.9 : 1/0.9, mousePosition);

			if (e.Delta > 0) {
				foreach (var axis in ZoomableXAxes) {
					axis.ZoomIn(mousePosition.X, ActualWidth);
				}
				foreach (var axis in ZoomableYAxes) {
					axis.ZoomIn(mousePosition.Y, ActualHeight);
				}
			}

			if (e.Delta < 0) {
				foreach (var axis in ZoomableXAxes) {
					axis.ZoomOut(mousePosition.X, ActualWidth);
				}
				foreach (var axis in ZoomableYAxes) {
					axis.ZoomOut(mousePosition.Y, ActualHeight);
				}
			}
			// ToList runs every dynamic axis's ZoomTo before any SetAxisMinMax, so each new range
			// is computed from the axes as they stood before this step.
			foreach (var axisToScaleMinMax in DynamicAxes.Select(a => (axis: a.Axis, scaleMinMax: a.ZoomTo(zoomRect, true))).ToList()) {
				var (axis, scaleMinMax) = axisToScaleMinMax;
				axis.SetAxisMinMax(scaleMinMax);
			}
			e.Handled = true;
			InvalidateDynamicAxes();
			base.OnMouseWheel(e);
		}

		/// <summary>
		/// For factor 1 or less the rectangle is centred at the area's centre, shifted by (1 -
		/// factor) times the mouse offset, which keeps the point under the cursor fixed. Width 500,
		/// mouse X 400, factor 0.9: width 450, shift 0.1*150 = 15, left 265-225 = 40, and
		/// (400-40)/450 = 0.8 = 400/500. For larger factors the rectangle is simply centred on the
		/// mouse.
		/// </summary>
		private Rect GetZoomRectangle(double zoomFactor, Point position) {
			var size = new Size(ActualWidth * zoomFactor, ActualHeight * zoomFactor);
			var rect = new Rect(position - (Vector)size/2, size);
			if (zoomFactor <= 1) {
				var transform = new Vector((1 - zoomFactor) * (position.X - 0.5 * ActualWidth), (1 - zoomFactor) * (position.Y - 0.5 * ActualHeight));
				rect = new Rect(new Point(ActualWidth * 0.5, ActualHeight * 0.5) + transform - (Vector)size * 0.5, size);
			}
			return rect;
		}

		/// <summary>
		/// Only the left button starts or cancels drags. A double click restores zoom instead of
		/// starting a new drag, and any running drag is cancelled first.
		/// </summary>
		protected override void OnMouseDown(MouseButtonEventArgs e) {
			_mouseDownPosition = e.GetPosition(this);
			if (e.ChangedButton == MouseButton.Left) {
				_dragStrategy.CancelDrag();
				if (e.ClickCount == 2) {
					OnDoubleClick();
				} else {
					_dragStrategy = FindLeftDragStrategy(_mouseDownPosition);
					_dragStrategy.StartDrag(_mouseDownPosition);
				}
			}
			UpdateCursor();

			base.OnMouseDown(e);
		}

		private void OnDoubleClick() {
			if (!_zoomStack.RestoreState(this)) {
				ZoomToFit();
			}
		}

		/// <summary>
		/// Captures the mouse so moves and the release outside the area still arrive here. Layers
		/// are asked in child order and the first non-null strategy wins; otherwise DragMode
		/// decides, and the default case releases the capture because nothing will be dragged.
		/// </summary>
		private IMouseDragStrategy FindLeftDragStrategy(Point position) {
			Mouse.Capture(this);
			for (var i = 0; i < VisualChildrenCount; ++i) {
				var strategy = (GetVisualChild(i) as ChartLayer)?.FindLayerDragStrategy(position);
				if (strategy != null) {
					return strategy;
				}
			}

			switch (DragMode) {
				case ChartDragMode.AreaSelect:
					return new AreaSelectStrategy(this);
				case ChartDragMode.Zoom:
					return new ZoomStrategy(this);
				case ChartDragMode.Pan:
					return new PanStrategy(new ChartAreaPannable(this));
				default:
					Mouse.Capture(null);
					return new DoNothingStrategy();
			}
		}

		protected override void OnMouseUp(MouseButtonEventArgs e) {
			var upPosition = e.GetPosition(this);
			// A click notifies every layer with the position in that layer's own coordinates and
			// cancels the drag rather than ending it.
			if (IsClick(_mouseDownPosition, upPosition)) {
				for (var i = 0; i < VisualChildrenCount; ++i) {
					if (GetVisualChild(i) is ChartLayer layer) {
						layer.OnClicked(e.GetPosition(layer), e.ChangedButton);
					}
				}
				_dragStrategy.CancelDrag();
			} else {
				_dragStrategy.EndDrag(e.GetPosition(this));
			}

			// Resetting the strategy and releasing capture happens for every button, ending the
			// gesture.
			_dragStrategy = new DoNothingStrategy();
			UpdateCursor();
			Mouse.Capture(null);

			base.OnMouseUp(e);
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			// Every layer hears about the move first, whether or not a drag is running.
			for (var i = 0; i < VisualChildrenCount; ++i) {
				(GetVisualChild(i) as ChartLayer)?.LayerOnMouseMove();
			}

			var position = e.GetPosition(this);
			// Tooltips are suppressed while the left button is held, so they don't flicker during
			// drags.
			if (e.LeftButton != MouseButtonState.Pressed) {
				CheckToolTip(position);
			}
			_dragStrategy.DragTo(position);
			UpdateCursor();

			base.OnMouseMove(e);
		}

		/// <summary>
		/// The current drag strategy is placed ahead of the layers in the sequence handed to
		/// CursorUpdater.
		/// </summary>
		private void UpdateCursor() {
			new CursorUpdater(this).Update(
				new ICursorSource[] { _dragStrategy }.Concat(ChartLayers()));
		}

		/// <summary>
		/// Lazily yields only ChartLayer children, in child order.
		/// </summary>
		private IEnumerable<ChartLayer> ChartLayers() {
			for (var i = 0; i < VisualChildrenCount; ++i) {
				if (GetVisualChild(i) is ChartLayer layer) {
					yield return layer;
				}
			}
		}

		/// <summary>
		/// Euclidean distance under 3 units: a move from (0,0) to (2,2) (length 2.83) is a click,
		/// but (3,0) is not.
		/// </summary>
		private static bool IsClick(Point downPosition, Point upPosition) {
			return (downPosition - upPosition).Length < 3;
		}

		protected override void OnMouseEnter(MouseEventArgs e) {
			CheckToolTip(e.GetPosition(this));
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(MouseEventArgs e) {
			_toolTip.IsOpen = false;
			base.OnMouseLeave(e);
		}

		/// <summary>
		/// Plain axes shift by the pixel delta relative to the full size. Dynamic axes get a
		/// rectangle offset by the delta with the area's size, and those without a DynamicAxis keep
		/// CurrentMinMax.
		/// </summary>
		public void Pan(double deltaX, double deltaY) {
			var panRectangle = new Rect(deltaX, deltaY, ActualWidth, ActualHeight);
			foreach (var axis in ZoomableXAxes) {
				axis.Translate(deltaX, ActualWidth);
			}
			foreach (var axis in ZoomableYAxes) {
				axis.Translate(deltaY, ActualHeight);
			}
			foreach (var axisToTranslate in DynamicAxes.Select(a => (axis: a.Axis, panned: a.DynamicAxis?.OnPan(panRectangle, panRectangle.Size, true) ?? a.Axis.CurrentMinMax)).ToList()) {
				var (axis, panned) = axisToTranslate;
				axis.SetAxisMinMax(panned);
			}
			InvalidateDynamicAxes();
		}

		/// <summary>
		/// The state is pushed after the zoom is applied. Setting IsZoomed stops AutoScale from
		/// refitting over the user's zoom.
		/// </summary>
		internal void ZoomInToArea(Rect zoomRect) {
			ZoomTo(zoomRect);
			_zoomStack.PushState(this);
			if (Zooming != null) {
				Zooming.IsZoomed = true;
			}
		}

		/// <summary>
		/// Y pixels grow downward, so Bottom maps to the axis minimum and Top to the maximum, while
		/// X maps Left to min and Right to max.
		/// </summary>
		private void ZoomTo(Rect zoomRect) {
			var size = RenderSize;
			foreach (var axis in ZoomableXAxes) {
				var min = axis.ToModel(zoomRect.Left, size.Width);
				var max = axis.ToModel(zoomRect.Right, size.Width);
				axis.SetAxisMinMax(min, max);
			}
			foreach (var axis in ZoomableYAxes) {
				var min = axis.ToModel(zoomRect.Bottom, size.Height);
				var max = axis.ToModel(zoomRect.Top, size.Height);
				axis.SetAxisMinMax(min, max);
			}
			foreach (var axisToScaleMinMax in DynamicAxes.Select(a => (axis: a.Axis, scaleMinMax: a.ZoomTo(zoomRect, false))).ToList()) {
				var (axis, scaleMinMax) = axisToScaleMinMax;
				axis.SetAxisMinMax(scaleMinMax);
			}
			InvalidateDynamicAxes();
		}

		/// <summary>
		/// Each layer receives the same rectangle in this area's coordinates.
		/// </summary>
		internal void SelectArea(Rect selectedArea) {
			for (var i = 0; i < VisualChildrenCount; ++i) {
				(GetVisualChild(i) as ChartLayer)?.OnAreaSelect(selectedArea);
			}
		}

		/// <summary>
		/// If the text is unchanged an open tooltip is left alone. New text closes and reopens the
		/// tooltip with the new content, and null or empty text closes it.
		/// </summary>
		private void CheckToolTip(Point position) {
			var tooltip = FindTooltip(position);
			if (!string.IsNullOrEmpty(tooltip)) {
				if (!_toolTip.IsOpen) {
					_toolTip.Content = tooltip;
					_toolTip.IsOpen = true;
				} else if (!Equals(_toolTip.Content, tooltip)) {
					_toolTip.IsOpen = false;
					_toolTip.Content = tooltip;
					_toolTip.IsOpen = true;
				}
			} else if (_toolTip.IsOpen) {
				_toolTip.IsOpen = false;
			}
		}

		private string FindTooltip(Point position) {
			// Walks children from last to first, so the layer rendered on top at equal ZIndex
			// supplies the text.
			for (var i = VisualChildrenCount - 1; i >= 0; --i) {
				var tt = (GetVisualChild(i) as ChartLayer)?.FindToolTip(position);
				if (!string.IsNullOrEmpty(tt))
					return tt;
			}
			return null;
		}

		internal void UpdateLayersAfterAxisChange() {
			foreach (var layer in FindChartLayers())
				layer.UpdateAfterAxisChange();
		}

		/// <summary>
		/// Refits only when no ChartZooming is attached or it reports no user zoom.
		/// </summary>
		internal void AutoScale() {
			if (Zooming == null || !Zooming.IsZoomed)
				ZoomToFit();
		}

		/// <summary>
		/// A full fit also clears the zoomed flag and the stack, so a later double click has
		/// nothing to restore.
		/// </summary>
		internal void ZoomToFit() {
			ZoomToFit(a => true);
			if (Zooming != null) {
				Zooming.IsZoomed = false;
			}
			_zoomStack.Clear();
		}

		/// <summary>
		/// Fits just the matching plain axis, leaving the zoomed flag and the stack untouched.
		/// </summary>
		internal void ZoomToFit(Axis axis) {
			ZoomToFit(a => a.Equals(axis));
		}

		private void ZoomToFit(Predicate<Axis> axisFilter) {
			foreach (var axis in ZoomableXAxes.Where(a => axisFilter(a))) {
				ZoomAxisToFit(axis, ZoomToFitMarginsInPercent.Left, ZoomToFitMarginsInPercent.Right, true);
			}
			foreach (var axis in ZoomableYAxes.Where(a => axisFilter(a))) {
				ZoomAxisToFit(axis, ZoomToFitMarginsInPercent.Bottom, ZoomToFitMarginsInPercent.Top, false);
			}
			// Dynamic axes are reset to ManualMinMax whatever the filter selects.
			foreach (var dynamicAxis in DynamicAxes.Select(a => a.Axis)) {
				dynamicAxis.SetAxisMinMax(dynamicAxis.ManualMinMax);
			}
			InvalidateDynamicAxes();
		}

		/// <summary>
		/// Non-autoscaled axes return to their manual range. Linear example: data 0..200, lower 5%,
		/// upper 10% gives -10..220.
		/// </summary>
		private void ZoomAxisToFit(Axis axis, double lowerMargin, double upperMargin, bool horizontal) {
			if (!axis.AutoScale) {
				axis.SetAxisMinMax(axis.ManualMinMax);
			} else {
				var dataRange = BoundsForAxis(axis, horizontal);
				if (axis.Logarithmic) {
					// Logarithmic axes are fitted in whole decades, with margins applied in
					// decades. Data 3..250 gives floor 0 and ceiling 3, a range of 3 decades; a
					// 10% margin of 0.3 yields about 0.501..1995. If floor and ceiling coincide,
					// half a decade is added on each side.
					var log = (int)Math.Floor(Math.Log10(dataRange.Min));
					var logCeiling = (int)Math.Ceiling(Math.Log10(dataRange.Max));
					var logMin = log == logCeiling ? log - 0.5 : log;
					var logMax = log == logCeiling ? logCeiling + 0.5 : logCeiling;
					var logRange = logMax - logMin;
					var rangeMin = Math.Pow(10, logMin - CalculateMargin(logRange, lowerMargin));
					var rangeMax = Math.Pow(10, logMax + CalculateMargin(logRange, upperMargin));
					axis.SetAxisMinMax(rangeMin, rangeMax);
				} else {
					var range = dataRange.Size();
					var rangeMin = dataRange.Min - CalculateMargin(range, lowerMargin);
					var rangeMax = dataRange.Max + CalculateMargin(range, upperMargin);
					axis.SetAxisMinMax(rangeMin, rangeMax);
				}
			}
			InvalidateDynamicAxes();
		}

		/// <summary>
		/// Margin is a percentage of the size: 10 on 200 gives 20.
		/// </summary>
		private static double CalculateMargin(double size, double margin) {
			return size * (margin / 100);
		}

		private Range BoundsForAxis(Axis axis, bool horizontal) {
			// Merges the data ranges of every layer that uses this axis, starting from
			// Range.NoBounds.
			var boundsForAxis = FindChartLayers().Where(l => l.IsAxisUsed(axis)).Select(l => l.LayerDataRange(horizontal)).Aggregate(Range.NoBounds, (a, b) => a.Merge(b));
			if (boundsForAxis.IsInfinite) {
				// A range that is still infinite falls back to 0..10, or 0.0001..10 on a log axis
				// where zero has no logarithm.
				return new MinMaxRange(axis.Logarithmic ? 0.0001 : 0, 10);
			}

			// Near-zero width is widened: linear 5..5 becomes 4.5..5.5, and logarithmic 5..5
			// becomes 0.5..50.
			if (boundsForAxis.Size() < 1E-13) {
				if (!axis.Logarithmic) {
					return new MinMaxRange(boundsForAxis.Min - 0.5, boundsForAxis.Max + 0.5);
				}

				return new MinMaxRange(boundsForAxis.Min / 10, boundsForAxis.Max * 10);
			}

			return boundsForAxis;
		}

		private IEnumerable<ChartLayer> FindChartLayers() {
			for (var i = 0; i < VisualChildrenCount; ++i) {
				if (GetVisualChild(i) is ChartLayer layer) {
					yield return layer;
				}
			}
		}

		/// <summary>
		/// Only requests a redraw; no axis ranges change here.
		/// </summary>
		private void InvalidateDynamicAxes() {
			foreach (var axisView in DynamicAxes) {
				axisView.InvalidateVisual();
			}
			foreach (var axisTextView in DynamicAxesText) {
				axisTextView.InvalidateVisual();
			}
		}
	}
}
