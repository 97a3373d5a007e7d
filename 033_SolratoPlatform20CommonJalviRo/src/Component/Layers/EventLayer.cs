/*
 * Draws one marker per chart event along the bottom edge: an upward triangle at the event's X
 * position, with its text rotated to run upward above it. All visuals are rebuilt from Events in
 * each ArrangeOverride, and changes to Events or to the axis only invalidate arrange. FindToolTip
 * repeats the same layout math to test the pointer against each event's label column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;
using Solrato.Platform20.Common.JalviRo.Component.Shapes;

namespace Solrato.Platform20.Common.JalviRo.Component.Layers
{
	/// <summary>
	/// Renders events at the bottom of the graph
	/// </summary>
	public class EventLayer : ChartLayer
	{
		internal class DrawingVisualLabel : DrawingVisual
		{
			public string Text { get; set; }
			public double XPosition { get; set; }
			public Brush Color { get; set; }
		}

		protected override int VisualChildrenCount
		{
			get { return _visualChildren.Count; }
		}

		public static readonly DependencyProperty XAxisProperty = DependencyProperty.Register(nameof(XAxis), typeof(Axis), typeof(EventLayer),
				new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsArrange));

		/// <summary>
		/// The rebuild runs only when a different list is assigned; changing the current list in
		/// place triggers nothing.
		/// </summary>
		public static readonly DependencyProperty EventsProperty = DependencyProperty.Register(nameof(Events), typeof(List<IChartEvent>), typeof(EventLayer), new PropertyMetadata(null, OnChartEventsChanged));

		public Axis XAxis
		{
			get { return (Axis)GetValue(XAxisProperty); }
			set { SetValue(XAxisProperty, value); }
		}

		public List<IChartEvent> Events
		{
			get { return (List<IChartEvent>)GetValue(EventsProperty); }
			set { SetValue(EventsProperty, value); }
		}

		public EventLayer()
		{
			_visualChildren = new VisualCollection(this);
		}

		public override Range LayerDataRange(bool horizontal)
		{
			return Range.NoBounds;
		}

		private static void OnChartEventsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((EventLayer)d).RecreateEvents();
		}

		private void RecreateEvents()
		{
			InvalidateArrange();
		}

		internal override void UpdateAfterAxisChange()
		{
			InvalidateArrange();
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			// The clip keeps rotated labels and markers that fall past the edges from drawing
			// outside the layer.
			Clip = new RectangleGeometry(new Rect(new Point(0, 0), new Point(finalSize.Width, finalSize.Height)));

			// Everything is rebuilt on each arrange. A null Events list leaves no visuals, and
			// XAxis is dereferenced once any event exists.
			_visualChildren.Clear();
			var markers = Events;
			foreach (var chartEvent in markers ?? Enumerable.Empty<IChartEvent>())
			{
				TextMeasure measure = new TextMeasure(this);
				var formattedText = measure.FormattedText(chartEvent.Text);
				var xEventPosition = XAxis.ToScreen(chartEvent.Position, finalSize.Width);
				// Rotating -90 degrees around the text origin turns the line upward, so shifting
				// it by half the text height centers it on the event. For example, an event at
				// screen x 50 with text height 12 gives origin x 44, and the rotated text spans x
				// 44 to 56 and rises from y = height - 10.
				var textPosition = xEventPosition - formattedText.Height / 2;
				var textYPosition = finalSize.Height - LabeldDistanceFromMarker - MarkerHeight;
				var drawingVisualText = new DrawingVisual();
				drawingVisualText.Transform = new RotateTransform(LabelAngle, textPosition, textYPosition);
				using (DrawingContext dc = drawingVisualText.RenderOpen())
				{
					dc.DrawText(formattedText, new Point(textPosition, textYPosition));
				}
				_visualChildren.Add(drawingVisualText);
				var drawingVisualMarker = new DrawingVisual();
				using (DrawingContext dc = drawingVisualMarker.RenderOpen())
				{
					// The triangle is placed half its height above the bottom edge, below the
					// label gap.
					new UpTriangle(MarkerHeight, MarkerHeight, filled: true)
							.Draw(dc, chartEvent.Color, isSelected: false, x: xEventPosition, y: finalSize.Height - MarkerHeight / 2);
				}
				_visualChildren.Add(drawingVisualMarker);
			}
			return base.ArrangeOverride(finalSize);
		}

		public override string FindToolTip(Point position)
		{
			double width = ActualWidth;
			double height = ActualHeight;
			var events = Events;
			foreach (var chartEvent in events ?? Enumerable.Empty<IChartEvent>())
			{
				TextMeasure measure = new TextMeasure(this);
				var formattedText = measure.FormattedText(chartEvent.Text);
				double textHeight = formattedText.Height;
				double heightLen = formattedText.Width + MarkerHeight + LabeldDistanceFromMarker;
				double xPosition = XAxis.ToScreen(chartEvent.Position, width);
				// The hit area is a band one text height wide, centered on the event, reaching up
				// from the bottom by the label width plus marker and gap. With height 100 and
				// label width 40, Y must exceed 50. Events with an empty tooltip fall through to
				// later ones.
				if (position.X - textHeight / 2 < xPosition && xPosition < position.X + textHeight / 2 &&
						position.Y > height - heightLen)
				{
					string tooltip = chartEvent.Tooltip;
					if (!string.IsNullOrEmpty(tooltip))
					{
						return tooltip;
					}
				}
			}
			return null;
		}

		protected override Visual GetVisualChild(Int32 index)
		{
			if (index < 0 || index >= _visualChildren.Count)
			{
				throw new ArgumentOutOfRangeException(nameof(index));
			}
			return _visualChildren[index];
		}

		private readonly VisualCollection _visualChildren;
		private const int LabelAngle = -90;
		private const int LabeldDistanceFromMarker = 2;
		private const int MarkerHeight = 8;
	}
}
