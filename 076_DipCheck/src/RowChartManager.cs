/*
 * Sets up a chart of per-row curves plotted against pixel, with the same fixed 0 to yAxisMax
 * reflectance axis as the pixel chart, and locates dips along a row. On top of the base check,
 * CanDisplay rejects data whose first entry is "-1". FindXCenterOfGravity and GetMinPostion both
 * pass a curve and a Settings object to Global.FindXCenterOfGravity. GetMinPostion first narrows
 * the settings to a small window around the lowest point and sets AdCutLimit from that window's
 * highest value.
 */
using Mimera.GALSATIX.Chart;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace DipCheck
{
	public class RowChartManager : ConstantCurveChartManager
	{
		[CLSCompliant(false)]
		public RowChartManager(ChartControl chart, System.Windows.Forms.ToolTip tooltip, int yAxisMax, ChartManager.GetXYCurveData getDataDelegate, bool bottomGridLines, bool leftGridLines) : base("Row: ", chart, tooltip, yAxisMax, getDataDelegate)
		{
			AxisInformation bottomAxis = new LinearAxis("Time", AxisType.X);
			bottomAxis.AutoScale = true;
			AxisInformation leftAxis = new LinearAxis("RU", AxisType.Y);
			leftAxis.AutoScale = false;
			chart.Axes.Add(bottomAxis);
			chart.Axes.Add(leftAxis);
			chart.Background = Brushes.White;
			RectangularCartesianAxes rectangularCartesianAxes = new RectangularCartesianAxes();
			bottomAxis.MajorGridLineStyle.Visibility = bottomGridLines;
			bottomAxis.MajorGridLineStyle.Pen = new Pen(Brushes.LightGray, 1.2);
			bottomAxis.MinorGridLineStyle.Pen = new Pen(Brushes.LightGray, 1.0);
			leftAxis.MajorGridLineStyle.Visibility = bottomGridLines;
			leftAxis.MajorGridLineStyle.Pen = new Pen(Brushes.LightGray, 1.2);
			leftAxis.MinorGridLineStyle.Pen = new Pen(Brushes.LightGray, 1.0);
			rectangularCartesianAxes.UpdateAxesInformation(leftAxis, bottomAxis, null, null);
			chart.CartesianAxes.Add(rectangularCartesianAxes);
			leftAxis.SetAxisMinMax(new PointMinMax(0.0, yAxisMax));
			chart.Title.Text = "Row:";
			chart.Footer.Text = "Pixels";
			chart.Footer.FontWeight = FontWeights.Bold;
			chart.LeftTitle.Text = "Reflectance";
			chart.LeftTitle.FontWeight = FontWeights.Bold;
			chart.RightTitle.Visibility = Visibility.Collapsed;
			chart.Axes.AxisLabels.Left.Visibility = Visibility.Collapsed;
			chart.Axes.AxisLabels.Bottom.Visibility = Visibility.Collapsed;
			chart.Axes.AxisLabels.BottomLeft.Visibility = Visibility.Collapsed;
			chart.Axes.AxisLabels.BottomRight.Visibility = Visibility.Collapsed;
			chart.Axes.AxisLabels.Right.Visibility = Visibility.Collapsed;
			chart.Axes.AxisLabels.Top.Visibility = Visibility.Collapsed;
			chart.Axes.AxisLabels.TopLeft.Visibility = Visibility.Collapsed;
			chart.Axes.AxisLabels.TopRight.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// The base check runs first, and &amp;&amp; skips the string comparison when it fails;
		/// CompareString with textCompare false compares the strings in binary form.
		/// </summary>
		protected override bool CanDisplay(string[] data)
		{
			return base.CanDisplay(data) && Operators.CompareString(data[0], "-1", false) != 0;
		}

		/// <summary>
		/// The method returns inside the first loop pass, so only the first curve in the list is
		/// measured, rounded to one decimal (12.34 becomes 12.3). With no curves it returns 0.0.
		/// </summary>
		[CLSCompliant(false)]
		public double FindXCenterOfGravity(Settings dipSettings, bool useExtrapolation = true)
		{
			double result;
			using (List<XYCurve>.Enumerator enumerator = this._curves.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					XYCurve curve = enumerator.Current;
					result = Math.Round(Global.FindXCenterOfGravity(curve, dipSettings, useExtrapolation), 1);
					return result;
				}
			}
			result = 0.0;
			return result;
		}

		/// <summary>
		/// startPixel and stopPixel are one-based positions in the curve's point list, and indices
		/// past its end are skipped. The lowest Y wins, and a tie keeps the earlier point. If no
		/// point is found, minX stays at startPixel.
		/// </summary>
		[CLSCompliant(false)]
		public double GetMinPostion(int curveIndex, int startPixel, int stopPixel)
		{
			double minX = startPixel;
			double minY = 10000000.0;
			int firstIndex = checked(startPixel - 1);
			int lastIndex = checked(stopPixel - 1);
			int i = firstIndex;
			while (i <= lastIndex)
			{
				if (i < this._curves[curveIndex].GetCurveAllPoints().Count)
				{
					Point point = this._curves[curveIndex].GetCurveAllPoints()[i];
					if (point.Y < minY)
					{
						minY = point.Y;
						minX = point.X;
					}
				}
				i = checked(i + 1);
			}
			int minPixel = checked((int)Math.Round(minX));
			Settings dipSettings = new Settings(InitMode.DipMode);
			// The window runs from three pixels below to four above the minimum, clamped to the
			// requested range. A minimum at pixel 20 within 1 to 100 gives 17 to 24, and a minimum
			// at pixel 2 gives 1 to 6.
			dipSettings.DetectorPixelMin = Math.Max(checked(minPixel - 3), startPixel);
			dipSettings.DetectorPixelMax = Math.Min(checked(minPixel + 4), stopPixel);
			double maxY = 0.0;
			int detectorPixelMin = dipSettings.DetectorPixelMin;
			// The max scan is also capped at the point count. The highest value in the window,
			// rounded up, becomes AdCutLimit, so 87.2 gives 88.
			int lastPixelIndex = checked(Math.Min(dipSettings.DetectorPixelMax, this._curves[curveIndex].GetCurveAllPoints().Count) - 1);
			for (int j = checked(detectorPixelMin - 1); j <= lastPixelIndex; j = checked(j + 1))
			{
				Point point = this._curves[curveIndex].GetCurveAllPoints()[j];
				maxY = Math.Max(maxY, point.Y);
			}
			dipSettings.AdCutLimit = checked((int)Math.Ceiling(maxY));
			return Global.FindXCenterOfGravity(this._curves[curveIndex], dipSettings, false);
		}
	}
}
