/*
 * Keeps a chart control and a list of XYCurve objects, where a curve's index in the list is the
 * identity that the creation methods return and that the update and colouring methods take. Point
 * data comes from a delegate that returns one string array per curve number. Those strings are
 * parsed into doubles and plotted with X as the 1-based row position. A curve must be created
 * (CreateLine, CreateMultipleLines, or the lazy path in UpdateSingleCurve) before its identity is
 * updated or coloured. Clear empties the list, so identities start again at 0. One shared point
 * buffer is cleared and refilled on every curve update.
 */
using System.Collections.Generic;
using Mimera.GALSATIX.Chart;
using System;
using System.Windows.Media;
using System.Windows;
using System.Runtime.CompilerServices;

namespace DipCheck
{
    // Summary description for ChartManager.
    public class ChartManager
    {
        // delegate used to get line data
        public delegate string[] GetXYCurveData(int curveNumber);

        // contained chart
        [CLSCompliant(false)]
        protected List<XYCurve> _curves;

        #region Field Variables

        /// <summary>
        /// All reads and writes of the chart go through the _chart property below, whose setter is
        /// synchronized.
        /// </summary>
        [AccessedThroughProperty("_chart")]
        [CLSCompliant(false)]
        private ChartControl __chart;
        [CLSCompliant(false)]
        protected string _curveLabel;
        [CLSCompliant(false)]
        protected ChartManager.GetXYCurveData _getDataDelegate;
        /// <summary>
        /// -1 means no single curve is selected; UpdateSingleCurve sets it and Clear resets it.
        /// </summary>
        private int _singleSelectionNumber = -1;
        /// <summary>
        /// Upper limit applied when SetYAxisScale turns autoscale off; the lower limit is then
        /// always 0.
        /// </summary>
        private int _yAxisMax;
        private System.Windows.Forms.ToolTip _toolTip;
        /// <summary>
        /// Scratch buffer shared by UpdateCurve and UpdateAveragedCurve, cleared before each
        /// refill; the constructor reserves room for 1000 points.
        /// </summary>
        private List<System.Windows.Point> _curvePoints = new List<System.Windows.Point>();
        #endregion

        #region Properties

        protected virtual ChartControl _chart
        {
            get { return __chart; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __chart = value;
            }
        }

        public bool Autoscale
        {
            // Only the RU y-axis is read; the Time x-axis state is not reported.
            get { return _chart.Axes.GetYAxisInformation("RU", PlacementPosition.Left).AutoScale; }
            // Whatever value is assigned, both the Time and RU axes get AutoScale set to true.
            set
            {
                _chart.Axes.GetXAxisInformation("Time", PlacementPosition.Bottom).AutoScale = true;
                _chart.Axes.GetYAxisInformation("RU", PlacementPosition.Left).AutoScale = true;
            }
        }
        #endregion

        #region Constructor & Destructor

        [CLSCompliant(false)]
        public ChartManager(string curveLabel, ref ChartControl chart, System.Windows.Forms.ToolTip tooltip, int yAxisMax, GetXYCurveData getDataDelegate)
        {
            this._curveLabel = curveLabel;
            this._chart = chart;
            this._yAxisMax = yAxisMax;
            this._getDataDelegate = getDataDelegate;
            this._curves = new List<XYCurve>();
            _toolTip = tooltip;
            // The chart is stored and configured here; the legend goes on the right and the point
            // buffer's capacity is set up front.
            _chart.ChartLegend.PlacementLocation = LegendPlacementLocation.Right;
            _curvePoints.Capacity = 1000;
        }

        #endregion

        #region Methods

        public void Redraw()
        {
            this._chart.Redraw();
        }


        /// <summary>
        /// CreateLine
        /// </summary>
        /// <param name="curveName">The name of the curve, it will be used to identify the curve in the legend</param>
        /// <param name="curveNumber"></param>
        /// <param name="color"></param>
        /// <param name="dash"></param>
        /// <returns>The identity of</returns>
        public int CreateLine(string curveName, int curveNumber, Brush color, DashStyle dash)
        {
            // A blank name falls back to the curve number, so curveNumber 7 gives a legend entry
            // of "7".
            if (string.IsNullOrEmpty(curveName))
                curveName = curveNumber.ToString();

            // The axis names "Time" and "RU" must match the names used by Autoscale and by callers
            // of the axis-scale methods.
            XYCurve curve = new XYCurve("Time", "RU");
            curve.CurveStyles.DefaultStyle.Pen = SetPenColor(color);
            curve.CurveStyles.DefaultStyle.Pen.DashStyle = dash;
            curve.CurveName = curveName;
            _curves.Add(curve);
            this._chart.Series.Add(curve);
            // The identity is the list position and stays valid only until Clear; for example, the
            // third call after a Clear returns 2.
            return _curves.Count - 1;

        }

        public int CreateLine(string curveName, int curveNumber, Brush color)
        {
            return CreateLine(curveName, curveNumber, color, DashStyles.Solid);
        }

        /// <summary>
        /// Turning autoscale off fixes the range to 0.._yAxisMax, and unlike SetXAxisScale this
        /// redraws at once.
        /// </summary>
        public void SetYAxisScale(string yAxisname, bool autoscale)
        {
            var yScale = _chart.Axes.GetYAxisInformation(yAxisname, PlacementPosition.Left);
            if (autoscale)
            {
                yScale.AutoScale = true;
            }
            else
            {
                yScale.AutoScale = false;
                yScale.SetAxisMinMax(new PointMinMax(0, _yAxisMax));
            }

            this._chart.Redraw();
        }

        /// <summary>
        /// No redraw happens here, so callers need Redraw to see the change; with autoscale off the
        /// default range is 0..1.
        /// </summary>
        public void SetXAxisScale(string xAxisname, bool autoscale, int minVal = 0, int maxVal = 1)
        {
            var xScale = _chart.Axes.GetXAxisInformation(xAxisname, PlacementPosition.Bottom);
            if (autoscale)
            {
                xScale.AutoScale = true;
                return;
            }

            xScale.AutoScale = false;

            xScale.SetAxisMinMax(new PointMinMax(minVal, maxVal));
        }

        /// <summary>
        /// Fetches the data for curveNumber and replaces the points of the curve at identity.
        /// lowerRow and upperRow are 1-based and inclusive, and -1 means the first or last row. The
        /// name and tooltip are set before the data check, so null or empty data leaves the curve
        /// named but empty and returns null.
        /// </summary>
        [CLSCompliant(false)]
        public XYCurve UpdateCurve(int identity, int curveNumber, Brush color, string curveName, bool bInverse = false, int lowerRow = -1, int upperRow = -1)
        {
            string[] dataSet = _getDataDelegate(curveNumber);

            var curve = _curves[identity];
            curve.RemoveAllPoints();

            if (!string.IsNullOrEmpty(curveName))
                curve.CurveName = curveName;
            curve.ToolTip = _curveLabel + curve.CurveName;

            if (!CanDisplay(dataSet))
            {
                return null;
            }

            int j = 0;
            System.Windows.Point point = new System.Windows.Point();

            _curvePoints.Clear();

            // Converts to a 0-based index and clamps it; lowerRow -1 becomes -2 and then 0, and
            // with 10 values lowerRow 3 becomes index 2.
            lowerRow = Math.Max(0, Math.Min(lowerRow - 1, dataSet.GetUpperBound(0)));

            // -1 becomes the value count so that the next step turns it into the last index.
            if (upperRow == -1)
                upperRow = dataSet.GetUpperBound(0) + 1;

            // Clamps to the last index; upperRow 20 with 10 values gives min(19, 9) = 9.
            upperRow = Math.Max(0, Math.Min(upperRow - 1, dataSet.GetUpperBound(0)));

            // If clamping leaves lowerRow above upperRow, no points are added.
            for (int i = lowerRow; i <= upperRow; i++)
            {
                if (bInverse)
                {
                    // Mirrors the reads inside the range: for rows 2..5, i = 2 reads j = 5 and i =
                    // 5 reads j = 2, while X stays i + 1.
                    j = upperRow - i + lowerRow;
                }
                else
                {
                    j = i;
                }
                point.X = i + 1;
                point.Y = Convert.ToDouble(dataSet[j]);
                _curvePoints.Add(point);
            }

            curve.AddPoint(_curvePoints);

            // The pen is replaced on every update, overwriting any colour set earlier by the limit
            // or colouring methods.
            curve.CurveStyles.DefaultStyle.Pen = SetPenColor(color);

            return curve;
            
        }

        public void AddTextToTitle(string text)
        {
            this._chart.Title.Text = this._chart.Title.Text + text;
        }

        /// <summary>
        /// Records the selection and sets the title to the label plus curveNumberToDisplay, or plus
        /// the curve number when that is empty.
        /// </summary>
        public void UpdateSingleCurve(int curveId, int curveNumber, bool inAdjustScale, Brush color, string curveName = "", string curveNumberToDisplay = "")
        {
            _singleSelectionNumber = curveNumber;
            // The result is ignored, so the title is set even when the data could not be
            // displayed.
            this.UpdateCurve(curveId, _singleSelectionNumber, color, curveName);

            if (curveNumberToDisplay == string.Empty)
                curveNumberToDisplay = curveNumber.ToString();
            this._chart.Title.Text = _curveLabel + curveNumberToDisplay;
        }


        /// <summary>
        /// Specific method for displaying only a single line. Used to display chart from continues sampling
        /// </summary>
        /// <param name="curveNumber"></param>
        /// <param name="inAdjustScale"></param>
        /// <param name="color"></param>
        /// <param name="curveName"></param>
        public void UpdateSingleCurve(int curveNumber, bool inAdjustScale, Brush color, string curveName = "", string curveNumberToDisplay = "")
        {
            // Creates identity 0 on first use; later calls reuse and update only that curve.
            if (_curves.Count == 0)
                CreateLine(curveName, curveNumber, color);
            UpdateSingleCurve(0, curveNumber, inAdjustScale, color, curveName, curveNumberToDisplay);

            if (inAdjustScale)
                Redraw();
        }

        /// <summary>
        /// With create set, all curves are cleared and rebuilt one per selection in list order.
        /// Without it, there must already be at least as many curves as selections, or the list
        /// indexer throws.
        /// </summary>
        public void UpdateMultiple(List<CurveSelection> curveSelections, bool inAdjustScale, bool create = false)
        {
            if (create)
            {
                Clear();
                CreateMultipleLines(curveSelections);
            }

            int identity = 0;
            foreach (CurveSelection curveSelection in curveSelections)
            {
                // Averaged selections span curves Lower..Upper; other selections plot only Lower,
                // limited to LowerRow..UpperRow.
                if (curveSelection.Averaged)
                    UpdateAveragedCurve(identity, curveSelection.Lower, curveSelection.Upper, curveSelection.Color);
                else
                    UpdateCurve(identity, curveSelection.Lower, curveSelection.Color, curveSelection.Lower.ToString(), false, curveSelection.LowerRow, curveSelection.UpperRow);
                identity++;
            }

            // This overwrites any range title that UpdateAveragedCurve set in the loop.
            this._chart.Title.Text = this._curveLabel + "multiple";
            if (inAdjustScale)
                this.Redraw();
        }


        public List<int> CreateMultipleLines(List<CurveSelection> curveSelections)
        {
            var identities = new List<int>();
            foreach (CurveSelection curveSelection in curveSelections)
            {
                identities.Add(CreateLine("", curveSelection.Lower, curveSelection.Color));
            }

            return identities;

        }

        /// <summary>
        /// Each curve is removed from the chart series as well as from the list, so the next
        /// CreateLine returns identity 0.
        /// </summary>
        public void Clear()
        {
            this._chart.Title.Text = this._curveLabel + "multiple";
            this._singleSelectionNumber = -1;

            foreach (XYCurve curve in _curves)
            {
                _chart.Series.Remove(curve);
                curve.RemoveAllPoints();
            }
            _curves.Clear();
        }


        /// <summary>
        /// Virtual so derived classes can tighten the check; null or empty arrays are rejected.
        /// </summary>
        protected virtual bool CanDisplay(string[] data)
        {
            if ((data == null) || (data.Length == 0))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// rowNumber is 1-based; a rowNumber beyond the value count returns 0 without reading.
        /// </summary>
        public double GetResponse(int pixelNumber, int rowNumber)
        {
            double response = 0;
            string[] rowValues = _getDataDelegate(pixelNumber);
            if (rowNumber <= rowValues.Length)
            {
                response = double.Parse(rowValues[rowNumber - 1]);
            }
            return response;
        }

        /// <summary>
        /// The maximum starts at 0, so null or empty data gives 0 and all-negative data such as
        /// {"-3", "-1"} also gives 0.
        /// </summary>
        public double CalculateMaxValue(int curveNumber)
        {
            string[] values;
            int i;
            double maxValue = 0;
            values = this._getDataDelegate(curveNumber);
            if (!this.CanDisplay(values))
            {
                return 0;
            }
            maxValue = 0;
            int lowerBound = 0;
            int upperBound = values.GetUpperBound(0);
            for (i = lowerBound; i <= upperBound; i++)
            {
                maxValue = Math.Max(maxValue, double.Parse(values[i]));
            }
            return maxValue;
        }

        /// <summary>
        /// Positions are 0-based point indices, and those at or past the point count are skipped.
        /// The curve gets colorOutsideLimit if any listed point has Y below lowerLimit or above
        /// upperLimit, otherwise colorInsideLimit.
        /// </summary>
        public void CurveBetweenLimits(int curveIndex,
                                              List<int> positions,
                                              int lowerLimit, int upperLimit,
                                              Brush colorOutsideLimit,
                                              Brush colorInsideLimit)
        {
            XYCurve curve = _curves[curveIndex];
            var points = curve.GetPoints();
            Brush lineColor = colorInsideLimit;

            foreach (int position in positions)
            {
                if (curve != null && position < points.Count)
                {
                    if (curve.GetPoint(position).Y < lowerLimit ||
                        curve.GetPoint(position).Y > upperLimit)
                    {
                        lineColor = colorOutsideLimit;
                    }
                }
            }
            curve.CurveStyles.DefaultStyle.Pen = SetPenColor(lineColor);
        }

        /// <summary>
        /// A new pen of width 1 is built on every call.
        /// </summary>
        protected System.Windows.Media.Pen SetPenColor(Brush color)
        {
            return new System.Windows.Media.Pen(color, 1);
        }

        public void ColorAllCurves(Brush color)
        {
            foreach (XYCurve curve in _curves)
            {
                curve.CurveStyles.DefaultStyle.Pen = SetPenColor(color);
            }

        }

        /// <summary>
        /// Indexes are curve identities; an index outside the list makes the List indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void ColorCurves(Brush color, List<int> indexes)
        {
            foreach (int index in indexes)
            {
                ColorCurve(color, index);
            }
        }


        public void ColorCurve(Brush color, int index)
        {
            _curves[index].CurveStyles.DefaultStyle.Pen = SetPenColor(color);
        }

        /// <summary>
        /// Each curve is judged separately: it takes colorAboveLimit if any listed point has Y
        /// strictly greater than limit. A Y equal to limit stays below.
        /// </summary>
        public void CurveAboveBelowLimit(List<int> positions,
                                              int limit,
                                              Brush colorAboveLimit,
                                              Brush colorBelowLimit)
        {
            foreach (XYCurve curve in _curves)
            {
                var points = curve.GetPoints();
                Brush lineColor = colorBelowLimit;
                foreach (int position in positions)
                {
                    if (curve != null && position < points.Count)
                    {
                        if (curve.GetPoint(position).Y > limit)
                        {
                            lineColor = colorAboveLimit;
                        }
                    }
                }
                curve.CurveStyles.DefaultStyle.Pen = SetPenColor(lineColor);
            }
        }

        /// <summary>
        /// Plots the point-by-point mean of curves curveFrom..curveTo inclusive. Data sets that are
        /// empty or whose first value is "-1" are left out, and kept sets are packed at the front
        /// of lines.
        /// </summary>
        private XYCurve UpdateAveragedCurve(int identifier, int curveFrom, int curveTo, Brush color)
        {
            if (curveFrom != curveTo)
            {
                int extraLines = 0;
                // One slot per curve in the range; 3 to 5 gives 3 slots.
                string[][] lines = new string[(curveTo - curveFrom) + 1][];

                for (int index = 0; index <= (curveTo - curveFrom); index++)
                {
                    string[] dataSet = this._getDataDelegate(curveFrom + index);
                    if ((dataSet.Length > 0) && (dataSet[0] != "-1"))
                    {
                        lines[extraLines] = dataSet;
                        extraLines++;
                    }
                }
                // For example, 3 and 5 give the name "3-5", which also becomes the chart title.
                string curveName = curveFrom.ToString() + '-' + curveTo.ToString();

                this._chart.Title.Text = this._curveLabel + curveName;

                var curve = _curves[identifier];
                curve.CurveName = curveName;
                curve.ToolTip = this._curveLabel + curveName;
                curve.RemoveAllPoints();

                double responseLevel;
                System.Windows.Point point = new System.Windows.Point();
                
                _curvePoints.Clear();

                // When no set is kept, the curve ends up named but with no points.
                if (extraLines > 0)
                {
                    // The point count comes from the first kept set, so every other kept set must
                    // have at least that many values.
                    for (int pixel = 0; pixel <= lines[0].GetUpperBound(0); pixel++)
                    {
                        responseLevel = 0;
                        for (int line = 0; line <= (extraLines - 1); line++)
                        {
                            responseLevel = responseLevel + double.Parse(lines[line][pixel]);
                        }
                        // Divides by the number of kept sets, not the range size; values 2, 4 and
                        // 6 at one pixel give 4.
                        responseLevel /= extraLines;
                        point.X = pixel + 1;
                        point.Y = responseLevel;
                        _curvePoints.Add(point);
                    }
                }

                curve.AddPoint(_curvePoints);

                curve.CurveStyles.DefaultStyle.Pen = SetPenColor(color);

                return curve;
            }
            // Equal bounds fall back to a plain update of that one curve, named for example "4-4".
            return UpdateCurve(identifier, curveFrom, color, curveFrom.ToString() + '-' + curveTo.ToString());
        }
        #endregion
    }
}
