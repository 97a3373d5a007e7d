/*
 * Extends ChartManager with a separate list of straight reference lines drawn on the same chart as
 * the data curves. CreateConstantLine adds an empty line to both that list and the chart series
 * and returns its list index. Callers pass that index to the Update and Color methods to place or
 * recolor the line. Clear removes these lines from the chart after the base class has done its own
 * clearing.
 */
using Mimera.GALSATIX.Chart;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace DipCheck
{
	// Summary:
	//     A utility class to handle charting specific to our needs.
	//     This way we only need to create the chart object and the
	//     most common operations deal with the chart will not
	//     require code in the form.
	//
	public class ConstantCurveChartManager : ChartManager
	{
		/// <summary>
		/// A position in this list is the handle returned by CreateConstantLine; entries are
		/// removed only all together in Clear, so handles stay valid until then.
		/// </summary>
		private List<XYCurve> _constantCurves;

		[CLSCompliant(false)]
		public ConstantCurveChartManager(string curveLabel, ChartControl chart, System.Windows.Forms.ToolTip tooltip, int yAxisMax, ChartManager.GetXYCurveData getDataDelegate) : base(curveLabel, ref chart, tooltip, yAxisMax, getDataDelegate)
		{
			this._constantCurves = new List<XYCurve>();
		}

		/// <summary>
		/// The returned index is the new count minus one, so the third line created returns 2. The
		/// line has no points until one of the Update methods is called.
		/// </summary>
		public int CreateConstantLine(string name, Brush color, DashStyle dashStyle)
		{
			XYCurve xycurve = new XYCurve("Time", "RU");
			xycurve.CurveStyles.DefaultStyle.Pen = SetPenColor(color);
			xycurve.CurveStyles.DefaultStyle.Pen.DashStyle = dashStyle;
			xycurve.CurveName = name;
			xycurve.ToolTip = this._curveLabel + name;
			this._constantCurves.Add(xycurve);
			this._chart.Series.Add(xycurve);
			return this._constantCurves.Count - 1;
		}

		/// <summary>
		/// Replaces the points with two at y = yValue, from x = 1 to x = upperBound; for example,
		/// yValue 50 with upperBound 400 gives (1, 50) and (400, 50).
		/// </summary>
		public void UpdateHorizontalLine(int curveIndex, double yValue, int upperBound, Brush color)
		{
			XYCurve xycurve = this._constantCurves[curveIndex];
			xycurve.RemoveAllPoints();
			xycurve.CurveStyles.DefaultStyle.Pen = SetPenColor(color);
			xycurve.AddPoint(new Point(1.0, yValue));
			xycurve.AddPoint(new Point(upperBound, yValue));
		}

		public void UpdateVerticalLine(int curveIndex, double xValue, int upperBound, Brush color, DashStyle dashStyle)
		{
			XYCurve xycurve = this._constantCurves[curveIndex];
			Pen pen = SetPenColor(color);
			pen.DashStyle = dashStyle;
			xycurve.CurveStyles.DefaultStyle.Pen = pen;
			this.UpdateVerticalLine(curveIndex, xValue, upperBound);
		}

		/// <summary>
		/// Draws from y = 1 to y = upperBound at the given x and keeps whatever pen the line
		/// already has.
		/// </summary>
		public void UpdateVerticalLine(int curveIndex, double xValue, int upperBound)
		{
			XYCurve xycurve = this._constantCurves[curveIndex];
			xycurve.RemoveAllPoints();
			xycurve.AddPoint(new Point(xValue, 1.0));
			xycurve.AddPoint(new Point(xValue, upperBound));
		}

		/// <summary>
		/// Each line's dash style is read before its pen is replaced, so only the color changes; an
		/// index outside the list throws.
		/// </summary>
		public void ColorConstantCurves(Brush color, List<int> indexes)
		{
			using (List<int>.Enumerator enumerator = indexes.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					int Index = enumerator.Current;
					DashStyle dashStyle = this._constantCurves[Index].CurveStyles.DefaultStyle.Pen.DashStyle;
					Pen pen = SetPenColor(color);
					pen.DashStyle = dashStyle;
					this._constantCurves[Index].CurveStyles.DefaultStyle.Pen = pen;
				}
			}
		}

		/// <summary>
		/// Declared with new rather than override, so a call made through a ChartManager reference
		/// runs only the base Clear and leaves the constant lines in place.
		/// </summary>
		public new void Clear()
		{
			base.Clear();
			using (List<XYCurve>.Enumerator enumerator = this._constantCurves.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					XYCurve c = enumerator.Current;
					this._chart.Series.Remove(c);
					c.RemoveAllPoints();
					c = null;
				}
			}
			this._constantCurves.Clear();
		}
	}
}
