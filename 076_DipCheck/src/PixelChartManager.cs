/*
 * Configures a chart of per-pixel curves plotted against row, with a fixed reflectance axis from 0
 * to yAxisMax, and adds analyses over those curves. GetMinDataCollections splits one curve into
 * runs of consecutive rows whose values fall below a level. GetMinPositions reduces each run to a
 * center of gravity through Global.FindXCenterOfGravity. ColorCurvesWithLowDiff recolors
 * neighbouring curves that stay close over a row range. ColorCurvesIfDerivativeOK counts steep
 * steps in the raw data to decide whether to recolor every curve.
 */
using Mimera.GALSATIX.Chart;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace DipCheck
{
	public class PixelChartManager : ConstantCurveChartManager
	{
		/// <summary>
		/// The X axis scales to the data, while the Y axis has auto-scaling turned off and is
		/// pinned to 0 through yAxisMax. All axis label areas are collapsed.
		/// </summary>
		[CLSCompliant(false)]
		public PixelChartManager(ChartControl chart, System.Windows.Forms.ToolTip tooltip, int yAxisMax, ChartManager.GetXYCurveData getDataDelegate, bool bottomGridLines, bool leftGridLines) : base("Pixel: ", chart, tooltip, yAxisMax, getDataDelegate)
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
			chart.Title.Text = "Pixel:";
			chart.Footer.Text = "Rows";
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
		/// Returns null when no point in the row range lies below adCutLimit. Otherwise it returns
		/// one position per run, in the order the runs were found. A single DetectorMode Settings
		/// object is reused for every run, and only DetectorPixelMax changes, set to that run's
		/// point count.
		/// </summary>
		public double[] GetMinPositions(int curveIndex, int adCutLimit, int lowRow, int highRow)
		{
			List<XYCurve> minDataCollections = this.GetMinDataCollections(curveIndex, adCutLimit, lowRow, highRow);
			double[] result;
			if (minDataCollections != null)
			{
				Settings settings = new Settings(InitMode.DetectorMode);
				settings.DetectorPixelMin = 0;
				settings.AdCutLimit = adCutLimit;
				// The size expression equals the run count.
				double[] positions = new double[minDataCollections.Count - 1 + 1];
				int index = 0;
				using (List<XYCurve>.Enumerator enumerator = minDataCollections.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						XYCurve curve = enumerator.Current;
						settings.DetectorPixelMax = curve.GetCurveAllPoints().Count;
						positions[index] = Global.FindXCenterOfGravity(curve, settings, false);
						index = checked(index + 1);
					}
				}
				result = positions;
			}
			else
			{
				result = null;
			}
			return result;
		}

		[CLSCompliant(false)]
		public List<XYCurve> GetMinDataCollections(int curveIndex, int level, int startRow, int stopRow)
		{
			List<Point> curveAllPoints = this._curves[curveIndex].GetCurveAllPoints();
			List<XYCurve> result = null;
			Point point = default(Point);
			// lastIndex holds the zero-based index of the last point added. It starts at -2 so
			// that the first qualifying point always counts as a gap and opens a run.
			int lastIndex = -2;
			XYCurve currentCollection = null;
			using (List<Point>.Enumerator enumerator = curveAllPoints.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					point = enumerator.Current;
					int pointIndex = checked((int)Math.Round(point.X) - 1);
					if (point.X >= startRow & point.X <= stopRow)
					{
						// Points below level are grouped by adjacent X. With rows 3, 4 and 6 below
						// level, row 3 (index 2, gap 4) opens a run and row 4 (gap 1) joins it.
						// Row 5 is skipped. Row 6 (index 5, gap 2) closes the run of rows 3 and 4
						// and opens a new one, which is added after the loop.
						if (point.Y < level & checked(pointIndex - lastIndex) > 1)
						{
							if (currentCollection != null)
							{
								if (result == null)
								{
									result = new List<XYCurve>();
								}
								result.Add(currentCollection);
							}
							currentCollection = new XYCurve("Time", "RU");
							// Setting lastIndex one below the new point makes the next check see a
							// gap of exactly 1, so the point that opened the run is added to it.
							lastIndex = checked(pointIndex - 1);
						}
						if (point.Y < level & checked(pointIndex - lastIndex) == 1)
						{
							currentCollection.AddPoint(point);
							lastIndex = pointIndex;
						}
					}
				}
			}
			// The last open run is never closed inside the loop, so it is added here; result stays
			// null if no point qualified.
			if (currentCollection != null)
			{
				if (result == null)
				{
					result = new List<XYCurve>();
				}
				result.Add(currentCollection);
			}
			return result;
		}

		/// <summary>
		/// Compares each curve with the next one in list order, row by row from fromRow up to the
		/// smaller of toRow and both point counts. Rows are matched by list position, not by X
		/// value, and the scan stops at the first difference above level. Both curves of a pair
		/// that never exceeds level get the new brush on their existing pen, which keeps the dash
		/// style. With fewer than two curves lastIndex is negative and nothing runs.
		/// </summary>
		public void ColorCurvesWithLowDiff(Brush color, double level, int fromRow, int toRow)
		{
			int lastIndex = checked(this._curves.Count - 2);
			int i = 0;
			while (i <= lastIndex)
			{
				XYCurve curve = this._curves[i];
				XYCurve nextCurve = this._curves[checked(i + 1)];
				int row = checked(fromRow - 1);
				bool differs = false;
				int rowCount = Math.Min(toRow, Math.Min(nextCurve.GetCurveAllPoints().Count, curve.GetCurveAllPoints().Count));
				while (row < rowCount & !differs)
				{
					if (Math.Abs(curve.GetCurveAllPoints()[row].Y - nextCurve.GetCurveAllPoints()[row].Y) > level)
					{
						differs = true;
					}
					row = checked(row + 1);
				}
				if (!differs)
				{
					curve.CurveStyles.DefaultStyle.Pen.Brush = color;
					nextCurve.CurveStyles.DefaultStyle.Pen.Brush = color;
				}
				i = checked(i + 1);
			}
		}

		/// <summary>
		/// Compares each parsed data value with the next one, for zero-based indices fromRow-1 to
		/// lastRow-1. Capping lastRow at the upper bound keeps data[i+1] in range. A run of
		/// adjacent steps above derivativeLevel counts once, and only the first step of each run
		/// feeds minDer. For example, data 10, 50, 90, 90, 10 with level 30 and rows 1 to 5 gives
		/// steps at 0, 1 and 3, so the count is 2 and the result is 40. With no steps the result is
		/// 1000000.
		/// </summary>
		public double ColorCurvesIfDerivativeOK(int curveIndex, Brush color, int expectedNoOfDer, double derivativeLevel, int fromRow, int toRow)
		{
			string[] data = this._getDataDelegate(curveIndex);
			int lastDerIndex = -2;
			int derCount = 0;
			double minDer = 1000000.0;
			int lastRow = Math.Min(data.GetUpperBound(0), checked(toRow - 1));
			int firstIndex = checked(fromRow - 1);
			int lastIndex = checked(lastRow - 1);
			for (int i = firstIndex; i <= lastIndex; i = checked(i + 1))
			{
				double value = Conversions.ToDouble(data[i]);
				double diff = Math.Abs(Conversions.ToDouble(data[checked(i + 1)]) - value);
				if (diff > derivativeLevel)
				{
					if (checked(i - lastDerIndex) > 1)
					{
						derCount = checked(derCount + 1);
						minDer = Math.Min(minDer, diff);
					}
					lastDerIndex = i;
				}
			}
			if (derCount >= expectedNoOfDer)
			{
				this.ColorAllCurves(color);
			}
			return minDer;
		}
	}
}
