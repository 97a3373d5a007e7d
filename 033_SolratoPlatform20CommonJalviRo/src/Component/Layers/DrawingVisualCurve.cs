using System;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;

namespace Solrato.Platform20.Common.JalviRo.Component.Layers
{
	/// <summary>
	/// A drawing visual tied to the curve it renders, keeping the screen points it was drawn from.
	/// </summary>
	public class DrawingVisualCurve<T> : DrawingVisual where T : ICurveBase
	{
		public DrawingVisualCurve(T curve, System.Collections.Generic.IList<Point> points)
		{
			Curve = curve;
			// The points must not be null; the curve itself is not checked.
			Points = points ?? throw new ArgumentNullException(nameof(points));
		}

		public T Curve { get; }
		public System.Collections.Generic.IList<Point> Points { get; }
		public bool Valid { get; set; }

		/// <summary>
		/// Gets or sets the geometry used to draw the DrawingVisualCurve.
		/// </summary>
		/// <value>The geometry used to draw the DrawingVisualCurve.</value>
		public Geometry Geometry { get; set; }
	}
}
