/*
 * Draws a crosshair at Position, in axis data units: a horizontal line from the left edge, a
 * vertical line to the bottom, and a circle where they meet, each drawn only when its coordinates
 * lie inside the axis range. The single visual child is attached or detached as Visible changes,
 * and VisualChildrenCount and GetVisualChild follow the same flag. The drawing is redone in
 * ArrangeOverride, which Position, visibility and axis changes all trigger through
 * InvalidateArrange.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;

namespace Solrato.Platform20.Common.JalviRo.Component.Layers
{
	internal class HairCrossLayer : TwoAxisChartLayer
	{
		public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register(nameof(Visible), typeof(bool), typeof(HairCrossLayer), new PropertyMetadata(false, OnVisibleChanged));

		/// <summary>
		/// Binds two-way by default, so a value set on Position flows back to a bound source.
		/// </summary>
		public static readonly DependencyProperty PositionProperty = DependencyProperty.Register(nameof(Position), typeof(Point), typeof(HairCrossLayer),
				new FrameworkPropertyMetadata(new Point(), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPositionChanged));

		internal class HairCrossVisual : DrawingVisual
		{
			public GeometryGroup Geometry { get; set; }
		}

		private readonly HairCrossVisual _referenceLineVisual = new HairCrossVisual();

		/// <summary>
		/// This count must match whether the child is attached. Property callbacks run only on real
		/// value changes, so VisibilityChanged never adds or removes the child twice.
		/// </summary>
		protected override int VisualChildrenCount => !Visible ? 0 : 1;

		public bool Visible
		{
			get { return (bool)GetValue(VisibleProperty); }
			set { SetValue(VisibleProperty, value); }
		}

		public Point Position
		{
			get { return (Point)GetValue(PositionProperty); }
			set { SetValue(PositionProperty, value); }
		}

		private static void OnPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((HairCrossLayer)d).InvalidateArrange();
		}

		private static void OnVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((HairCrossLayer)d).VisibilityChanged();
		}

		private void VisibilityChanged()
		{
			if (Visible)
			{
				AddVisualChild(_referenceLineVisual);
			}
			else
			{
				RemoveVisualChild(_referenceLineVisual);
			}
			InvalidateArrange();
		}

		internal override void UpdateAfterAxisChange()
		{
			InvalidateArrange();
		}

		protected override Visual GetVisualChild(int index)
		{
			if (!Visible || index != 0)
			{
				throw new ArgumentOutOfRangeException(nameof(index));
			}
			return _referenceLineVisual;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			UpdateLine(finalSize);
			return base.ArrangeOverride(finalSize);
		}

		private void UpdateLine(Size size)
		{
			// RenderOpen replaces the earlier drawing even when the method returns early, which is
			// what clears the crosshair when it is hidden or outside both axes.
			using (DrawingContext context = _referenceLineVisual.RenderOpen())
			{
				if (!Visible)
				{
					return;
				}
				bool yIn = YAxis.Contains(Position.Y);
				bool xIn = XAxis.Contains(Position.X);
				if (!xIn && !yIn)
				{
					return;
				}
				double y = YAxis.ToScreen(Position.Y, size.Height);
				double x = XAxis.ToScreen(Position.X, size.Width);
				GeometryGroup sizeAndChartAreaType = new GeometryGroup();
				if (yIn)
				{
					// When only Y is in range, x may lie off screen, so the end is clamped; with
					// width 200 and x at 250, the line stops at 200. The vertical line clamps its
					// top at 0 in the same way.
					sizeAndChartAreaType.Children.Add(new LineGeometry(new Point(0, y), new Point(Math.Min(size.Width, x), y)));
				}
				if (xIn)
				{
					sizeAndChartAreaType.Children.Add(new LineGeometry(new Point(x, Math.Max(0, y)), new Point(x, size.Height)));
				}
				if (xIn & yIn)
				{
					sizeAndChartAreaType.Children.Add(new EllipseGeometry(new Point(x, y), 10, 10));
				}
				context.DrawGeometry(null, CreatePen(), sizeAndChartAreaType);
				_referenceLineVisual.Geometry = sizeAndChartAreaType;
			}
		}

		private Pen CreatePen()
		{
			// Uses the inherited Foreground brush. Freezing makes the pen read-only, so it cannot
			// change after drawing.
			var pen = new Pen((Brush)GetValue(Control.ForegroundProperty), 1.0);
			pen.Freeze();
			return pen;
		}
	}
}
