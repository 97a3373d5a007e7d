namespace Mimera.GALSATIX.Chart
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Diagnostics.CodeAnalysis;
    using Mimera.GALSATIX.Chart.Data;
    using Mimera.GALSATIX.Chart.ExceptionAndResources;

    /// <summary>
    /// Controller class to directly handle Multiple Axis information
    /// </summary>
    public class AxesController : IChartElement, IDisposable
    {
        private IChartControl chart = null;

        /// <summary>
        /// Boolean to represent the Disposed State
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Interface implemented by UI Drawing and Drawing Container manager 
        /// Directly access to drawing containers to get Drawing Axis Elements
        /// </summary>
        private IUIDrawingHandlerInternal drawingHandler;

        /// <summary>
        /// Struct for Zoom Range
        /// </summary>
        internal struct ZoomRange
        {
            /// <summary>
            /// XY Min Max Range
            /// </summary>
            public XYMinMaxValues Range;

            /// <summary>
            /// Size of the Parent
            /// </summary>
            public Size ParentSize;

            /// <summary>
            /// Boolean to represent whether Updated for Pan
            /// </summary>
            public bool IsUpdatedForPan;
        }

        /// <summary>
        /// X Axes Collection based on Key <see cref="NewXAxes"/>
        /// </summary>
        internal ThreadSafeDictionary<AxisKeyTuple<string, PlacementPosition>, AxisInformation> NewXAxes;

        /// <summary>
        /// Y Axes Collection based on Key <see cref="NewYAxes"/>
        /// </summary>
        internal ThreadSafeDictionary<AxisKeyTuple<string, PlacementPosition>, AxisInformation> NewYAxes;

        /// <summary>
        /// Stack of Zoom Ranges
        /// </summary>
        internal Stack<ZoomRange> ZoomedRangeStack;

        /// <summary>
        /// Height of the Front Canvas in Zoom
        /// </summary>
        internal double FronCanvasHeightInZoom;

        /// <summary>
        /// Width of the Front Canvas in Zoom
        /// </summary>
        internal double FrontCanvasWidthInZoom;

        /// <summary>
        /// User defined Default X Axis
        /// </summary>
        private string userDefinedDefaultXAxis;

        /// <summary>
        /// User defined Default Y Axis
        /// </summary>
        private string userDefinedDefaultYAxis;

        /// <summary>
        /// Name of default X-Axis 
        /// </summary>
        private const string DefaultXAxis = "default_X";

        /// <summary>
        /// Name of default Y-Axis 
        /// </summary>
        private const string DefaultYAxis = "default_Y";

        /// <summary>
        /// Constructor for <see cref="AxesController"/> class
        /// </summary>
        public AxesController()
        {
            NewXAxes = new ThreadSafeDictionary<AxisKeyTuple<string, PlacementPosition>, AxisInformation>();
            NewYAxes = new ThreadSafeDictionary<AxisKeyTuple<string, PlacementPosition>, AxisInformation>();
            ZoomedRangeStack = new Stack<ZoomRange>();
        }

        /// <summary>
        /// Updates all Axis MinMax
        /// </summary>
        /// <param name="considerGeometrySize">Choose if Geometry Size should be used </param>
        internal void UpdateAllAxisGlobalMinMax(bool considerGeometrySize)
        {
            LoggerProvider.Logger.Debug("Start UpdateAllAxisGlobalMinMax");

            #region Update Axis MinMax
            this.ResetAxisGlobalMinMax();

            IList<IDrawingAxisElement> axisElements = this.drawingHandler.ChartContainer.GetDrawingAxisElementsForFrontCanvas();

            for (int i = 0; i < axisElements.Count; i++)
            {
                var axesElement = axisElements[i];
                if (axesElement != null && axesElement.CanUpdateAxisMinMax)
                {
                    this.UpdateGlobalMinMaxValues(axesElement.XAxisUnitName, axesElement.YAxisUnitName, axesElement.GetMinMax(considerGeometrySize));
                }
            }
            #endregion

            LoggerProvider.Logger.Debug("end UpdateAllAxisGlobalMinMax");
        }

        /// <summary>
        ///  Updates the min max for pan
        /// </summary>
        /// <param name="startPoint">The start point</param>
        /// <param name="movedPoint">The moved point</param>
        internal void UpdateAxesForPan(Point startPoint, Point movedPoint)
        {
            if (this.NewXAxes != null && null != this.NewXAxes && this.NewXAxes.Count != 0)
            {
                foreach (var item in this.NewXAxes)
                {
                    item.Value.Pan(startPoint, movedPoint);
                }
            }

            if (this.NewYAxes != null && null != this.NewYAxes && this.NewYAxes.Count != 0)
            {
                foreach (var item in this.NewYAxes)
                {
                    item.Value.Pan(startPoint, movedPoint);
                }
            }
        }

        /// <summary>
        /// Resets axis global min/max values
        /// </summary> 
        internal void ResetAxisGlobalMinMax()
        {
            foreach (var item in this.NewXAxes)
            {
                item.Value.ResetGlobalMinMax();
            }

            foreach (var item in this.NewYAxes)
            {
                item.Value.ResetGlobalMinMax();
            }
        }

        /// <summary>
        /// Updates the global minimum maximum values.
        /// </summary>
        /// <param name="xUnit">Instance of AxisUnitName for xAxis</param>/// 
        /// <param name="yUnit">Instance of AxisUnitName for yAxis</param>/// 
        /// <param name="curveMinMaxValue">The curve min max values.</param>
        /// <exception cref="System.ArgumentNullException">Unit is Null</exception>
        internal void UpdateGlobalMinMaxValues(AxisUnitName xUnit, AxisUnitName yUnit, XYMinMaxValues curveMinMaxValue)
        {
            LoggerProvider.Logger.Debug("Start UpdateGlobalMinMaxValues");

            this.GetXAxisInformation(xUnit.UnitName, xUnit.PlacementPosition).UpdateGlobalMinMaxValues(new PointMinMax(curveMinMaxValue.MinimumXValue, curveMinMaxValue.MaximumXValue), xUnit.CategoryName);
            this.GetYAxisInformation(yUnit.UnitName, yUnit.PlacementPosition).UpdateGlobalMinMaxValues(new PointMinMax(curveMinMaxValue.MinimumYValue, curveMinMaxValue.MaximumYValue), yUnit.CategoryName);

            LoggerProvider.Logger.Debug("end UpdateGlobalMinMaxValues");
        }

        /// <summary>
        /// Updates all the axis minmax values
        /// </summary>
        internal void UpdateAllAxisMinMaxValues()
        {
            foreach (var xAxis in this.NewXAxes.Values)
            {
                xAxis.UpdateAxisMinMaxValues(true);
            }

            foreach (var yAxes in this.NewYAxes.Values)
            {
                yAxes.UpdateAxisMinMaxValues(false);
            }

            foreach (var xAxis in this.NewXAxes.Values)
            {
                xAxis.UpdateAxisMinMaxValues(false); // Second pass after the Y axes are updated
            }
        }

        /// <summary>
        /// Method for Checking whether Update is Required
        /// </summary>
        /// <param name="xUnit">Instance of xUnit</param>
        /// <param name="yUnit">Instance of yUnit</param>
        /// <param name="newMinMax">New Min Max</param>
        /// <returns>Boolean value</returns>
        internal bool IsUpdaeRequired(AxisUnitName xUnit, AxisUnitName yUnit, XYMinMaxValues newMinMax)
        {
            bool isUpdateRequiredX = this.GetXAxisInformation(xUnit.UnitName, xUnit.PlacementPosition).IsUpdateRequired(new PointMinMax(newMinMax.MinimumXValue, newMinMax.MaximumXValue), xUnit.CategoryName);
            bool isUpdateRequiredY = this.GetYAxisInformation(yUnit.UnitName, yUnit.PlacementPosition).IsUpdateRequired(new PointMinMax(newMinMax.MinimumYValue, newMinMax.MaximumYValue), yUnit.CategoryName);
            return isUpdateRequiredX || isUpdateRequiredY;
        }

        /// <summary>
        /// Method to Convert a List of Points to Reduced DPI 
        /// </summary>
        /// <param name="source">List of Points as Input</param>
        /// <param name="xUnit">Instance of xUnit</param>
        /// <param name="yUnit">Instance of yUnit</param>
        /// <returns>Dictionary of DPI points and source points</returns>
        internal Dictionary<Point, Point> ConvertToReducedDPIPointsForBarDict(IList<Point> source, AxisUnitName xUnit, AxisUnitName yUnit)
        {
            Dictionary<Point, Point> dicFilteredPoints = new Dictionary<Point, Point>();

            var xaxisInformation = this.GetXAxisInformation(xUnit.UnitName, xUnit.PlacementPosition);
            var yaxisInformation = this.GetYAxisInformation(yUnit.UnitName, yUnit.PlacementPosition);

            PointMinMax xMinMax = xaxisInformation.GetAxisMinMax(xUnit.CategoryName);

            double previousX = 0;
            var currentPoint = source.Count > 0 ? source[0] : new Point(0, 0);
            var nextPoint = new Point(0, 0);

            for (int i = 0; i < source.Count; i++)
            {
                bool isVisible = false;
                bool isNextVisible = false;
                bool isWithinRange;
                try
                {
                    if (i > 0)
                    {
                        isVisible = currentPoint.X >= xMinMax.MaximumValue && previousX <= xMinMax.MaximumValue;
                    }

                    isWithinRange = xMinMax.MinimumValue <= currentPoint.X && xMinMax.MaximumValue >= currentPoint.X;

                    if (i + 1 < source.Count)
                    {
                        nextPoint = source[i + 1];
                        isNextVisible = currentPoint.X <= xMinMax.MinimumValue && nextPoint.X >= xMinMax.MinimumValue;
                    }
                }
                catch (Exception exception)
                {
                    LoggerProvider.Logger.Error(exception.ToString(), exception);
                    throw;
                }

                if (isVisible || isWithinRange || isNextVisible)
                {
                    Point targetPoint = new Point { X = xaxisInformation.ConvertToDpiValue(currentPoint.X, xUnit.CategoryName), Y = yaxisInformation.ConvertToDpiValue(currentPoint.Y, yUnit.CategoryName) };
                    if (!dicFilteredPoints.ContainsKey(targetPoint))
                    {
                        dicFilteredPoints.Add(targetPoint, source[i]);
                    }
                }

                previousX = currentPoint.X;
                currentPoint = nextPoint;
            }

            return dicFilteredPoints;
        }

        /// <summary>
        /// Method to Convert a List of Points to Reduced DPI 
        /// </summary>
        /// <param name="source">List of Points as Input</param>
        /// <param name="xUnit">Instance of xUnit</param>
        /// <param name="yUnit">Instance of yUnit</param>
        /// <returns>List of Points</returns>
        internal List<Point> ConvertToReducedDPIPointsForBar(IList<Point> source, AxisUnitName xUnit, AxisUnitName yUnit)
        {
            List<Point> lstFilteredPoints = new List<Point>();

            var xaxisInformation = this.GetXAxisInformation(xUnit.UnitName, xUnit.PlacementPosition);
            var yaxisInformation = this.GetYAxisInformation(yUnit.UnitName, yUnit.PlacementPosition);

            PointMinMax xMinMax = xaxisInformation.GetAxisMinMax(xUnit.CategoryName);

            double previousX = 0;
            var currentPoint = source.Count > 0 ? source[0] : new Point(0, 0);
            var nextPoint = new Point(0, 0);

            for (int i = 0; i < source.Count; i++)
            {
                bool isVisible = false;
                bool isNextVisible = false;
                bool isWithinRange;
                try
                {
                    if (i > 0)
                    {
                        isVisible = currentPoint.X >= xMinMax.MaximumValue && previousX <= xMinMax.MaximumValue;
                    }

                    isWithinRange = xMinMax.MinimumValue <= currentPoint.X && xMinMax.MaximumValue >= currentPoint.X;

                    if (i + 1 < source.Count)
                    {
                        nextPoint = source[i + 1];
                        isNextVisible = currentPoint.X <= xMinMax.MinimumValue && nextPoint.X >= xMinMax.MinimumValue;
                    }
                }
                catch (Exception exception)
                {
                    LoggerProvider.Logger.Error(exception.ToString(), exception);
                    throw;
                }

                if (isVisible || isWithinRange || isNextVisible)
                {
                    Point targetPoint = new Point { X = xaxisInformation.ConvertToDpiValue(currentPoint.X, xUnit.CategoryName), Y = yaxisInformation.ConvertToDpiValue(currentPoint.Y, yUnit.CategoryName) };
                    lstFilteredPoints.Add(targetPoint);
                }

                previousX = currentPoint.X;
                currentPoint = nextPoint;
            }

            return lstFilteredPoints;
        }

        /// <summary>
        /// Method to Convert a List of Points to Reduced DPI 
        /// </summary>
        /// <param name="source">List of Points as Input</param>
        /// <param name="curveMinMax">MinMax Value of the Input Points</param>
        /// <param name="xUnit">Instance of xUnit</param>
        /// <param name="yUnit">Instance of yUnit</param>
        /// <param name="isPointReductionEnabled">Boolean value isPointReductionEnabled</param>
        /// <returns>List of Points</returns>
        internal List<Point> ConvertToReducedDPIPoints(IList<Point> source, XYMinMaxValues curveMinMax, AxisUnitName xUnit, AxisUnitName yUnit, bool isPointReductionEnabled = true)
        {
            List<Point> lstFilteredPoints = new List<Point>();

            var xaxisInformation = this.GetXAxisInformation(xUnit.UnitName, xUnit.PlacementPosition);
            var yaxisInformation = this.GetYAxisInformation(yUnit.UnitName, yUnit.PlacementPosition);

            PointMinMax xMinMax = xaxisInformation.GetAxisMinMax(xUnit.CategoryName);
            PointMinMax yMinMax = yaxisInformation.GetAxisMinMax(yUnit.CategoryName);

            bool isfirstpoint = true;
            double previousX = 0;
            Point currentPointDpi;
            var currentPoint = source.Count > 0 ? source[0] : new Point(0, 0);
            var nextPoint = new Point(0, 0);

            if (curveMinMax.MinimumYValue < yMinMax.MinimumValue && curveMinMax.MaximumYValue < yMinMax.MinimumValue)
            {
                return lstFilteredPoints;
            }

            if (curveMinMax.MinimumYValue > yMinMax.MaximumValue && curveMinMax.MaximumYValue > yMinMax.MaximumValue)
            {
                return lstFilteredPoints;
            }

            int currentPointXInt = 0;
            double maxC = 0, minX = 0, maxY = 0, minY = 0, currentY = 0, tempY = 0; double minC = 0; bool isLastPointY = false;
            for (int i = 0; i < source.Count; i++)
            {
                bool isVisible = false;
                bool isNextVisible = false;
                if (i > 0)
                {
                    isVisible = currentPoint.X >= xMinMax.MaximumValue && previousX <= xMinMax.MaximumValue;
                }

                bool isWithinRange = xMinMax.MinimumValue <= currentPoint.X && xMinMax.MaximumValue >= currentPoint.X;

                if (i + 1 < source.Count)
                {
                    nextPoint = source[i + 1];
                    isNextVisible = currentPoint.X <= xMinMax.MinimumValue && nextPoint.X >= xMinMax.MinimumValue;
                }

                bool isAnyValid = isVisible || isWithinRange || isNextVisible;

                currentPointDpi = new Point(xaxisInformation.ConvertToDpiValue(currentPoint.X, xUnit.CategoryName), yaxisInformation.ConvertToDpiValue(currentPoint.Y, yUnit.CategoryName));

                #region First time 
                if (isfirstpoint)
                {
                    double tempX = currentPointDpi.X;
                    minC = tempX;
                    minX = tempX;
                    maxC = tempX;
                    currentPointXInt = (int)tempX;
                    double tempCurrentY = currentPointDpi.Y;
                    maxY = tempCurrentY;
                    minY = tempCurrentY;
                    tempY = tempCurrentY;
                    currentY = tempCurrentY;
                    isfirstpoint = false;
                }
                #endregion

                if (isAnyValid)
                {
                    if (isPointReductionEnabled == true)
                    {
                        int convertedPointXInt = (int)currentPointDpi.X;
                        if (convertedPointXInt == currentPointXInt)
                        {
                            if (currentPointDpi.X < minX)
                            {
                                minX = currentPointDpi.X;
                            }

                            if (currentPointDpi.X > maxC)
                            {
                                maxC = currentPointDpi.X;
                            }

                            tempY = currentPointDpi.Y;
                            if (currentPointDpi.Y < maxY)
                            {
                                maxY = tempY;
                            }

                            if (currentPointDpi.Y > minY)
                            {
                                minY = tempY;
                            }
                        }

                        if (convertedPointXInt != currentPointXInt || i == source.Count - 1)
                        {
                            if (minY - maxY > 2)
                            {
                                if (tempY > currentY)
                                {
                                    lstFilteredPoints.Add(new Point(minX, maxY));
                                    lstFilteredPoints.Add(new Point(maxC, minY));
                                }
                                else
                                {
                                    lstFilteredPoints.Add(new Point(minX, minY));
                                    lstFilteredPoints.Add(new Point(maxC, maxY));
                                }
                            }
                            else if (currentY < minY && tempY < minY)
                            {
                                lstFilteredPoints.Add(new Point((minX + maxC) / 2, minY));
                            }
                            else
                            {
                                lstFilteredPoints.Add(new Point((minX + maxC) / 2, maxY));
                            }

                            double currentPointX = currentPointDpi.X;
                            maxC = currentPointX;
                            minX = currentPointX;
                            minC = currentPointX;
                            currentPointXInt = (int)currentPointX;
                            double currentPointY = currentPointDpi.Y;
                            minY = currentPointY;
                            maxY = currentPointY;
                            tempY = currentPointY;
                            currentY = currentPointY;
                            isLastPointY = true;
                        }
                    }
                    else
                    {
                        lstFilteredPoints.Add(currentPointDpi);
                    }
                }
                else
                {
                    if (isLastPointY)
                    {
                        lstFilteredPoints.Add(new Point(minC, tempY));
                        isLastPointY = false;
                    }
                }

                previousX = currentPoint.X;
                currentPoint = nextPoint;
            }

            if (isLastPointY)
            {
                lstFilteredPoints.Add(new Point(minC, tempY));
            }

            return lstFilteredPoints;
        }

        /// <summary>
        /// Converts to DPI point.
        /// </summary>
        /// <param name="lstFilteredPoints">The LST filtered points.</param>
        /// <param name="xaxisInformation">The xaxis information.</param>
        /// <param name="yaxisInformation">The yaxis information.</param>
        /// <returns>IEnumerable of point</returns>
        internal static IEnumerable<Point> GetDPIConvertedPoints(AxisInformation xaxisInformation, AxisInformation yaxisInformation, List<Point> lstFilteredPoints)
        {
            List<double> lstConvertedX = new List<double>();
            List<double> lstConvertedY = new List<double>();
            List<double> xArray = lstFilteredPoints.Select(pnt => pnt.X).ToList();
            List<double> yArray = lstFilteredPoints.Select(pnt => pnt.Y).ToList();

            if (xaxisInformation != null && yaxisInformation != null)
            {
                lstConvertedX = xaxisInformation.ConvertToDpiValue(xArray);
                lstConvertedY = yaxisInformation.ConvertToDpiValue(yArray);
            }

            return lstFilteredPoints.Select((t, i) => new Point(lstConvertedX[i], lstConvertedY[i])).ToList();
        }

        /// <summary>
        /// Method for Converting the Input Points to Reduced DPI Points
        /// </summary>
        /// <param name="source">Input Points</param>
        /// <param name="curveMinMax">MinMax Value of the Input Points</param>
        /// <param name="xUnit">Instance of xUnit</param>
        /// <param name="yUnit">Instance of yUnit</param>
        /// <param name="isPointReductionEnabled">Boolean value isPointReductionEnabled</param>
        /// <returns>Dictionary of DPI points and source points</returns>
        internal Dictionary<Point, Point> ConvertToReducedDPIPointsDict(IList<Point> source, XYMinMaxValues curveMinMax, AxisUnitName xUnit, AxisUnitName yUnit, bool isPointReductionEnabled = true)
        {
            Dictionary<Point, Point> dicFilteredPoints = new Dictionary<Point, Point>();

            var xaxisInformation = this.GetXAxisInformation(xUnit.UnitName, xUnit.PlacementPosition);
            var yaxisInformation = this.GetYAxisInformation(yUnit.UnitName, yUnit.PlacementPosition);

            PointMinMax xMinMax = xaxisInformation.GetAxisMinMax(xUnit.CategoryName);

            bool isFirstpoint = true;
            double previousX = 0;
            Point firstPoint = new Point(0, 0);
            Point currentPoint;
            var currentRealPoint = source.Count > 0 ? source[0] : new Point(0, 0);
            var nextRealPoint = new Point(0, 0);

            for (int i = 0; i < source.Count; i++)
            {
                bool isVisible = false;
                bool isNextVisible = false;
                if (i > 0)
                {
                    isVisible = currentRealPoint.X >= xMinMax.MaximumValue && previousX <= xMinMax.MaximumValue;
                }

                bool isWithinRange = xMinMax.MinimumValue <= currentRealPoint.X && xMinMax.MaximumValue >= currentRealPoint.X;

                if (i + 1 < source.Count)
                {
                    nextRealPoint = source[i + 1];
                    isNextVisible = currentRealPoint.X <= xMinMax.MinimumValue && nextRealPoint.X >= xMinMax.MinimumValue;
                }

                bool isAnyValid = isVisible || isWithinRange || isNextVisible;

                currentPoint = new Point { X = xaxisInformation.ConvertToDpiValue(currentRealPoint.X, xUnit.CategoryName), Y = yaxisInformation.ConvertToDpiValue(currentRealPoint.Y, yUnit.CategoryName) };

                if (isFirstpoint)
                {
                    firstPoint = currentPoint;
                    isFirstpoint = false;
                }

                if (isAnyValid)
                {
                    if (!isPointReductionEnabled || !((currentPoint.Y - firstPoint.Y) * (currentPoint.Y - firstPoint.Y) + (currentPoint.X - firstPoint.X) * (currentPoint.X - firstPoint.X) < 1) || i == 0)
                    {
                        if (!dicFilteredPoints.ContainsKey(currentPoint))
                        {
                            dicFilteredPoints.Add(currentPoint, currentRealPoint);
                        }

                        firstPoint = currentPoint;
                    }
                }

                previousX = currentRealPoint.X;
                currentRealPoint = nextRealPoint;
            }

            return dicFilteredPoints;
        }

        /// <summary>
        /// Method for Converting the Input X or Y Values to Reduced DPI Values
        /// </summary>
        /// <param name="source">Input Points</param>
        /// <param name="curveMinMax">MinMax Value of the Input Points</param>
        /// <param name="unitX">Instance of xUnit</param>
        /// <param name="unitY">Instance of yUnit</param>
        /// <returns>List of DPI Values</returns>
        internal List<double> ConvertToDPIValuesDict(IList<double> source, XYMinMaxValues curveMinMax, AxisUnitName unitX, AxisUnitName unitY)
        {
            var yaxisInformation = this.GetYAxisInformation(unitY.UnitName, unitY.PlacementPosition);
            List<double> dpiValues = new List<double>();

            PointMinMax yMinMax = yaxisInformation.GetAxisMinMax(unitY.CategoryName);
            if (curveMinMax.MinimumYValue < yMinMax.MinimumValue && curveMinMax.MaximumYValue < yMinMax.MinimumValue)
            {
                return dpiValues;
            }

            if (curveMinMax.MinimumYValue > yMinMax.MaximumValue && curveMinMax.MaximumYValue > yMinMax.MaximumValue)
            {
                return dpiValues;
            }

            dpiValues.AddRange(source.Select(t => yaxisInformation.ConvertToDpiValue(t, unitY.CategoryName)));
            return dpiValues;
        }

        /// <summary>
        /// Method for Converting the Input Points to Reduced DPI Points
        /// </summary>
        /// <param name="source">Input Points</param>
        /// <param name="xUnit">Instance of xUnit</param>
        /// <param name="yUnit">Instance of yUnit</param>
        /// <returns>Point</returns>
        internal Point ConvertToDPIPoint(Point source, AxisUnitName xUnit, AxisUnitName yUnit)
        {
            LoggerProvider.Logger.Debug("start converting DPI points");

            var xaxisInformation = this.GetXAxisInformation(xUnit.UnitName, xUnit.PlacementPosition);
            var yaxisInformation = this.GetYAxisInformation(yUnit.UnitName, yUnit.PlacementPosition);

            Point temp = new Point();
            if (double.IsNaN(source.X) || double.IsNaN(source.Y))
            {
                temp.X = double.NaN;
                temp.Y = double.NaN;
                return temp;
            }

            temp.X = xaxisInformation.ConvertToDpiValue(source.X, xUnit.CategoryName);
            temp.Y = yaxisInformation.ConvertToDpiValue(source.Y, yUnit.CategoryName);
            LoggerProvider.Logger.Debug("end converting DPI points");
            return temp;
        }

        /// <summary>
        /// Method for Converting the Input Points to Reduced DPI Points
        /// </summary>
        /// <param name="source">Input Points</param>
        /// <param name="xUnit">Instance of xUnit</param>
        /// <param name="yUnit">Instance of yUnit</param>
        /// <returns>List of Points</returns>
        internal IList<Point> ConvertToDPIPoints(IList<Point> source, AxisUnitName xUnit, AxisUnitName yUnit)
        {
            LoggerProvider.Logger.Debug("start converting DPI points");

            var xaxisInformation = this.GetXAxisInformation(xUnit.UnitName, xUnit.PlacementPosition);
            var yaxisInformation = this.GetYAxisInformation(yUnit.UnitName, yUnit.PlacementPosition);

            IList<Point> result = new List<Point>();
            foreach (var point in source)
            {
                Point temp = new Point();
                if (double.IsNaN(point.X) || double.IsNaN(point.Y))
                {
                    temp.X = double.NaN;
                    temp.Y = double.NaN;
                }
                else
                {
                    temp.X = xaxisInformation.ConvertToDpiValue(point.X, xUnit.CategoryName);
                    temp.Y = yaxisInformation.ConvertToDpiValue(point.Y, yUnit.CategoryName);
                }

                result.Add(temp);
            }

            LoggerProvider.Logger.Debug("end converting DPI points");
            return result;
        }

        /// <summary>
        /// Convert the Axes DPI value to real value
        /// </summary>
        /// <param name="xUnit">Instance of xUnit</param>
        /// <param name="dpiMinMax">Minimum Maximum Point</param>
        /// <returns>Minimum Maximum Point</returns>
        internal PointMinMax ConvertXAxesDpItoRealValue(AxisUnitName xUnit, PointMinMax dpiMinMax)
        {
            LoggerProvider.Logger.Debug("start convert DPI to real");

            var xAxes = this.GetXAxisInformation(xUnit.UnitName, xUnit.PlacementPosition);

            if (xAxes.StepSize > 0)
            {
                double xMin = xAxes.ConvertDPItoRealValue(dpiMinMax.MinimumValue, xUnit.CategoryName);
                double xMax = xAxes.ConvertDPItoRealValue(dpiMinMax.MaximumValue, xUnit.CategoryName);
                return new PointMinMax(xMin, xMax);
            }

            LoggerProvider.Logger.Debug("start convert DPI to real");
            return new PointMinMax();
        }

        /// <summary>
        /// Convert the Axes DPI value to real value
        /// </summary>
        /// <param name="xAxis">Key of xAxis</param>
        /// <param name="dpiMinMax">Minimum Maximum Point</param>
        /// <returns>Minimum Maximum Point</returns>
        internal PointMinMax ConvertXAxesDpItoRealValue(AxisKeyTuple<string, PlacementPosition> xAxis, PointMinMax dpiMinMax)
        {
            var xAxes = this.GetXAxisInformation(xAxis.AxisUnit, xAxis.AxisPlacementPosition);
            if (xAxes.StepSize > 0)
            {
                double xMin = xAxes.ConvertDPItoRealValue(dpiMinMax.MinimumValue);
                double xMax = xAxes.ConvertDPItoRealValue(dpiMinMax.MaximumValue);

                return new PointMinMax(xMin, xMax);
            }

            return new PointMinMax();
        }

        /// <summary>
        /// Convert the Axes DPI value to real value
        /// </summary>
        /// <param name="yUnit">Instance of yUnit</param>
        /// <param name="dpiMinMax">Minimum Maximum Point</param>
        /// <returns>Minimum Maximum Point</returns>
        internal PointMinMax ConvertYAxesDpItoRealValue(AxisUnitName yUnit, PointMinMax dpiMinMax)
        {
            var yAxes = this.GetYAxisInformation(yUnit.UnitName, yUnit.PlacementPosition);
            if (yAxes.StepSize > 0)
            {
                double yMin = yAxes.ConvertDPItoRealValue(dpiMinMax.MinimumValue, yUnit.CategoryName);
                double yMax = yAxes.ConvertDPItoRealValue(dpiMinMax.MaximumValue, yUnit.CategoryName);
                return new PointMinMax(yMax, yMin);
            }

            return new PointMinMax();
        }

        /// <summary>
        /// Convert the Axes DPI value to real value
        /// </summary>
        /// <param name="yAxis">Key of yAxis</param>
        /// <param name="dpiMinMax">Minimum Maximum Point</param>
        /// <returns>Minimum Maximum Point</returns>
        internal PointMinMax ConvertYAxesDpItoRealValue(AxisKeyTuple<string, PlacementPosition> yAxis, PointMinMax dpiMinMax)
        {
            var yAxes = this.GetYAxisInformation(yAxis.AxisUnit, yAxis.AxisPlacementPosition);
            if (yAxes.StepSize > 0)
            {
                double yMin = yAxes.ConvertDPItoRealValue(dpiMinMax.MinimumValue, yAxis.AxisUnit);
                double yMax = yAxes.ConvertDPItoRealValue(dpiMinMax.MaximumValue, yAxis.AxisUnit);
                return new PointMinMax(yMax, yMin);
            }

            return new PointMinMax();
        }

        /// <summary>
        /// Convert the Target Point DPI value to real value
        /// </summary>
        /// <param name="xUnit">Instance of xUnit</param>
        /// <param name="yUnit">Instance of yUnit</param>
        /// <param name="targetPoint">Target point</param>
        /// <returns>The converted DPI points</returns>
        internal Point ConvertDPIToRealValue(AxisUnitName xUnit, AxisUnitName yUnit, Point targetPoint)
        {
            AxisInformation xAx = this.GetXAxisInformation(xUnit.UnitName, xUnit.PlacementPosition);
            AxisInformation yAx = this.GetYAxisInformation(yUnit.UnitName, yUnit.PlacementPosition);

            double xMin = xAx.ConvertDPItoRealValue(targetPoint.X, xUnit.CategoryName);
            double yMin = yAx.ConvertDPItoRealValue(targetPoint.Y, yUnit.CategoryName);

            Point point = new Point(xMin, yMin);
            return point;
        }

        /// <summary>
        /// Method for Getting Zoom Level for Axes
        /// </summary>
        /// <returns>Int Value as Zoom Level</returns>
        public int GetAxesZoomLevel()
        {
            int currentZoomLevel = 0;
            int oldZoomLevel = 0;
            int checkUnzoomSize = 0;

            if (this.NewXAxes != null && null != this.NewXAxes && this.NewXAxes.Count != 0)
            {
                foreach (var xAxis in this.NewXAxes)
                {
                    currentZoomLevel = xAxis.Value.ZoomStack.Count;
                    //// This is to support no axes in user defined template.
                    if (checkUnzoomSize == 0)
                    {
                        return currentZoomLevel;
                    }

                    if (oldZoomLevel != currentZoomLevel)
                    {
                        LoggerProvider.Logger.Error("oldZoomLevel is not equal to currentZoomLevel : GetAxesZoomLevel");
                        throw new ZoomStackMismatchException(oldZoomLevel, currentZoomLevel);
                    }

                    checkUnzoomSize++;
                    oldZoomLevel = currentZoomLevel;
                }
            }

            if (this.NewYAxes != null && null != this.NewYAxes && this.NewYAxes.Count != 0)
            {
                foreach (var yAxis in this.NewYAxes)
                {
                    currentZoomLevel = yAxis.Value.ZoomStack.Count;

                    //// This is to support no axes in user defined template.
                    if (checkUnzoomSize == 0)
                    {
                        return currentZoomLevel;
                    }

                    if (oldZoomLevel != currentZoomLevel)
                    {
                        LoggerProvider.Logger.Error("oldZoomLevel is not equal to currentZoomLevel : GetAxesZoomLevel");
                        throw new ZoomStackMismatchException(oldZoomLevel, currentZoomLevel);
                    }

                    checkUnzoomSize++;
                    oldZoomLevel = currentZoomLevel;
                }
            }

            return currentZoomLevel;
        }

        /// <summary>
        /// Fires the unzoom action in x and y axes.
        /// </summary>
        internal void AllAxesZoomOut()
        {
            if (this.GetAxesZoomLevel() <= 0)
            {
                return;
            }

            if (this.NewXAxes != null && null != this.NewXAxes && this.NewXAxes.Count != 0)
            {
                foreach (var xAxisInfo in this.NewXAxes)
                {
                    xAxisInfo.Value.ZoomOut();
                }
            }

            if (this.NewYAxes != null && null != this.NewYAxes && this.NewYAxes.Count != 0)
            {
                foreach (var yAxisInfo in this.NewYAxes)
                {
                    yAxisInfo.Value.ZoomOut();
                }
            }

            this.RemoveZoomRange();
        }

        /// <summary>
        /// Getting the ZoomStack for Defined X and Y Axes
        /// </summary>
        /// <returns>Dictionary of Key as PointMinMax Value and Stack as PointMinMax</returns>
        internal Dictionary<AxisKeyTuple<string, PlacementPosition>, Stack<PointMinMax>> GetZoomStack()
        {
            var zoomStack = new Dictionary<AxisKeyTuple<string, PlacementPosition>, Stack<PointMinMax>>();

            this.GetZoomStackForAxes(this.NewXAxes, ref zoomStack);
            this.GetZoomStackForAxes(this.NewYAxes, ref zoomStack);

            return zoomStack;
        }

        /// <summary>
        /// Method for Getting Zoom Stack for either X or Y Axis
        /// </summary>
        /// <param name="axisCollection">ThreadSafeDictionary type of AxisCollection</param>
        /// <param name="argZoomStack">Out Parameter of Dictionary type of zoom stack</param>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        internal void GetZoomStackForAxes(ThreadSafeDictionary<AxisKeyTuple<string, PlacementPosition>, AxisInformation> axisCollection, ref Dictionary<AxisKeyTuple<string, PlacementPosition>, Stack<PointMinMax>> argZoomStack)
        {
            if (axisCollection == null || axisCollection.Count == 0)
            {
                return;
            }

            foreach (var xAxisInfo in axisCollection)
            {
                argZoomStack.Add(xAxisInfo.Key, xAxisInfo.Value.ZoomStack);
#if DEBUG
                if (xAxisInfo.Value.ZoomStack != null)
                {
                    LoggerProvider.Logger.Debug("zoom stack for " + xAxisInfo.Key + "is" + xAxisInfo.Value.ZoomStack.Count);
                }
                else
                {
                    LoggerProvider.Logger.Debug("zoom stack for " + xAxisInfo.Key + " is " + 0);
                }
#endif
            }
        }

        /// <summary>
        /// Method for Assigning zoom stack to both X and Y Axes
        /// </summary>
        /// <param name="zoomStack">Instance of Dictionary of Key as PointMinMax Value and Stack as PointMinMax</param>
        internal void SetZoomStack(Dictionary<AxisKeyTuple<string, PlacementPosition>, Stack<PointMinMax>> zoomStack)
        {
            foreach (var xAxisInfo in this.NewXAxes)
            {
                if (zoomStack != null && zoomStack.Count > 0 && zoomStack.ContainsKey(xAxisInfo.Key))
                {
                    xAxisInfo.Value.ZoomStack = zoomStack[xAxisInfo.Key];
                }
                else if (zoomStack == null || zoomStack.Count == 0)
                {
                    xAxisInfo.Value.ZoomStack = new Stack<PointMinMax>();
                }
#if DEBUG
                if (xAxisInfo.Value.ZoomStack != null)
                {
                    LoggerProvider.Logger.Debug("Zoom stack for " + xAxisInfo.Key + "is" + xAxisInfo.Value.ZoomStack.Count);
                }
                else
                {
                    LoggerProvider.Logger.Debug("Zoom stack for" + xAxisInfo.Key + " is " + 0);
                }
#endif
            }

            foreach (var yAxisInfo in this.NewYAxes)
            {
                if (zoomStack != null && zoomStack.Count > 0 && zoomStack.ContainsKey(yAxisInfo.Key))
                {
                    yAxisInfo.Value.ZoomStack = zoomStack[yAxisInfo.Key];
                }
                else if (zoomStack == null || zoomStack.Count == 0)
                {
                    yAxisInfo.Value.ZoomStack = new Stack<PointMinMax>();
                }
#if DEBUG
                if (yAxisInfo.Value.ZoomStack != null)
                {
                    LoggerProvider.Logger.Debug("Zoom stack for " + yAxisInfo.Key + "is" + yAxisInfo.Value.ZoomStack.Count);
                }
                else
                {
                    LoggerProvider.Logger.Debug("Zoom stack for" + yAxisInfo.Key + " is " + 0);
                }
#endif
            }
        }

        /// <summary>
        /// Used for Updating the Axes Minimum and Maximum Range with new Values
        /// </summary>
        /// <param name="xRange">Range as PointMinMax</param>
        /// <param name="yRange">Range as PointMinMax</param>
        internal void UpdateAxesMinMaxRangeWithNewDPIValues(PointMinMax xRange, PointMinMax yRange)
        {
            //// Update X axes
            if (this.NewXAxes != null && null != this.NewXAxes && this.NewXAxes.Count != 0)
            {
                foreach (var axes in this.NewXAxes)
                {
                    axes.Value.ZoomIn(this.ConvertXAxesDpItoRealValue(axes.Key, xRange));
                }
            }

            //// Update Y axes
            if (this.NewYAxes != null && null != this.NewYAxes && this.NewYAxes.Count != 0)
            {
                foreach (var axes in this.NewYAxes)
                {
                    axes.Value.ZoomIn(this.ConvertYAxesDpItoRealValue(axes.Key, yRange));
                }
            }

            XYMinMaxValues zoomRange = new XYMinMaxValues();
            zoomRange.MinimumXValue = xRange.MinimumValue;
            zoomRange.MaximumXValue = xRange.MaximumValue;
            zoomRange.MinimumYValue = yRange.MinimumValue;
            zoomRange.MaximumYValue = yRange.MaximumValue;

            if (this.drawingHandler != null)
            {
                this.FronCanvasHeightInZoom = this.drawingHandler.FrontCanvasReferenceHeight;
                this.FrontCanvasWidthInZoom = this.drawingHandler.FrontCanvasReferenceWidth;
            }

            this.AddZoomRange(zoomRange);
#if DEBUG
            LoggerProvider.Logger.Debug("Zoom Level in UpdateWithZoom: " + this.GetAxesZoomLevel());
#endif
        }

        /// <summary>
        /// Method for Adding a Zoom Range
        /// </summary>
        /// <param name="zoomRange">Instance of ZoomRange as Structure</param>
        private void AddZoomRange(XYMinMaxValues zoomRange)
        {
            if (this.ZoomedRangeStack != null)
            {
                int zoomLevel = this.GetAxesZoomLevel();
                if (zoomLevel.Equals(this.ZoomedRangeStack.Count))
                {
                    return;
                }

                if (zoomLevel < this.ZoomedRangeStack.Count)
                {
                    this.ZoomedRangeStack.Clear();
                }

                ZoomRange data = new ZoomRange()
                {
                    Range = zoomRange,
                    ParentSize = new Size(this.drawingHandler.FrontCanvasReferenceWidth, this.drawingHandler.FrontCanvasReferenceHeight),
                    IsUpdatedForPan = false
                };
                this.ZoomedRangeStack.Push(data);
            }
        }

        /// <summary>
        /// Method for Updating a Zoom Range
        /// </summary>
        /// <param name="zoomRange">Instance of ZoomRange as Structure</param>
        internal void UpdateZoomRange(XYMinMaxValues zoomRange)
        {
            if (this.ZoomedRangeStack != null && null != this.ZoomedRangeStack && this.ZoomedRangeStack.Count > 0)
            {
                ZoomRange currentRange = this.ZoomedRangeStack.Pop();
                currentRange.IsUpdatedForPan = true;
                this.ZoomedRangeStack.Push(currentRange);
            }

            if (this.NewXAxes != null && null != this.NewXAxes && this.NewXAxes.Count != 0)
            {
                foreach (var xAxis in this.NewXAxes)
                {
                    xAxis.Value.UpdatePanFactor();
                }
            }

            if (this.NewYAxes != null && null != this.NewYAxes && this.NewYAxes.Count != 0)
            {
                foreach (var yAxis in this.NewYAxes)
                {
                    yAxis.Value.UpdatePanFactor();
                }
            }
        }

        /// <summary>
        /// Method for Removing a Zoom Range
        /// </summary>
        private void RemoveZoomRange()
        {
            if (this.ZoomedRangeStack != null && this.ZoomedRangeStack.Count > 0)
            {
                this.ZoomedRangeStack.Pop();
            }
        }

        /// <summary>
        /// Method for Clearing zoom stack from x and y axes information 
        /// </summary>
        internal void ClearAllZoomStack()
        {
            foreach (var xAxis in this.NewXAxes)
            {
                xAxis.Value.ClearZoom();
            }

            foreach (var yAxis in this.NewYAxes)
            {
                yAxis.Value.ClearZoom();
            }
        }

        /// <summary>
        /// Get Line Segment by considering X & Y Axes
        /// </summary>
        /// <param name="xUnit">Instance of xUnit</param>
        /// <param name="yUnit">Instance of yUnit</param>
        /// <param name="points">Unit Points</param>
        /// <returns>List of List of Points</returns>
        internal virtual IList<IList<Point>> GetLineSegments(AxisUnitName xUnit, AxisUnitName yUnit, IList<Point> points)
        {
            if (this.GetXAxisInformation(xUnit.UnitName, xUnit.PlacementPosition) is LogAxis && this.GetYAxisInformation(yUnit.UnitName, yUnit.PlacementPosition) is LogAxis)
            {
                IList<IList<Point>> xLineSegments = new List<IList<Point>>();

                if (this.GetXAxisInformation(xUnit.UnitName, xUnit.PlacementPosition) is LogAxis xAxisInfo)
                {
                    IList<IList<Point>> intermediate = xAxisInfo.GetLineSegments(points);

                    if (this.GetYAxisInformation(yUnit.UnitName, yUnit.PlacementPosition) is LogAxis yAxisInfo)
                    {
                        foreach (var tempList in intermediate)
                        {
                            if (yAxisInfo != null)
                            {
                                foreach (var segment in yAxisInfo.GetLineSegments(tempList))
                                {
                                    xLineSegments.Add(segment);
                                }
                            }
                        }
                    }
                }

                return xLineSegments;
            }

            if (this.GetXAxisInformation(xUnit.UnitName, xUnit.PlacementPosition) is LogAxis xAxis)
            {
                return xAxis.GetLineSegments(points);
            }

            if (this.GetYAxisInformation(yUnit.UnitName, yUnit.PlacementPosition) is LogAxis yAxis)
            {
                return yAxis.GetLineSegments(points);
            }

            return this.GetXAxisInformation(xUnit.UnitName, xUnit.PlacementPosition).GetLineSegments(points);
        }

        /// <summary>
        /// Method for Adding the Input AxisInformation to the Defined X and Y Axes
        /// </summary>
        /// <param name="information">Instance of AxisInformation</param>
        internal void Add(AxisInformation information)
        {
            if (information == null)
            {
                throw new ArgumentNullException(nameof(information));
            }

            ((IChartElement)information).OnChartAttached(this.chart);

            if (information.SelectedAxisType == AxisType.X)
            {
                AxisKeyTuple<string, PlacementPosition> key = new AxisKeyTuple<string, PlacementPosition>(information.UnitName, information.AxisPlacementPosition);

                if (this.NewXAxes.ContainsKey(key))
                {
                    this.NewXAxes[key] = information;
                    return;
                }
                
                this.NewXAxes.Add(key, information);
            }
            else
            {
                AxisKeyTuple<string, PlacementPosition> key = new AxisKeyTuple<string, PlacementPosition>(information.UnitName, information.AxisPlacementPosition);
                if (this.NewYAxes.ContainsKey(key))
                {
                    this.NewYAxes[key] = information;
                    return;
                }
                
                this.NewYAxes.Add(key, information);
            }
        }

        /// <summary>
        /// Method for Removing the Input AxisInformation From the Defined X or Y Axes
        /// </summary>
        /// <param name="information">Instance of AxisInformation</param>
        /// <returns>Boolean Value</returns>
        internal bool Remove(AxisInformation information)
        {
            if (information == null)
            {
                throw new ArgumentNullException(nameof(information));
            }

            AxisKeyTuple<string, PlacementPosition> key = new AxisKeyTuple<string, PlacementPosition>(information.UnitName, information.AxisPlacementPosition);
            bool status = information.SelectedAxisType == AxisType.X ? this.NewXAxes.Remove(key) : this.NewYAxes.Remove(key);
            ((IChartElement)information).OnChartDetaching();
            return status;
        }

        /// <summary>
        /// Method for Getting the Defined Axis Information of X Axes
        /// </summary>
        /// <param name="axisName">Name of the Axis</param> 
        /// <param name="placementPosition">Axis Placement Position</param>
        /// <returns>Instance of AxisInformation</returns>
        public AxisInformation GetXAxisInformation(string axisName, PlacementPosition placementPosition)
        {
            AxisKeyTuple<string, PlacementPosition> key = new AxisKeyTuple<string, PlacementPosition>(axisName, placementPosition);
            if (this.NewXAxes.TryGetValue(key, out AxisInformation result))
            {
                return result;
            }
            
            LoggerProvider.Logger.Error(axisName + " key is not available in X-Axis collection");
            throw new KeyNotFoundException(axisName + " key is not available in X-Axis collection");
        }

        /// <summary>
        /// Method for Getting the Defined Axis Information of Y Axes
        /// </summary>
        /// <param name="axisName">Name of the Axis</param>
        /// <param name="placementPosition">Axis Placement Position</param>
        /// <returns>Instance of AxisInformation</returns>
        public AxisInformation GetYAxisInformation(string axisName, PlacementPosition placementPosition)
        {
            AxisKeyTuple<string, PlacementPosition> key = new AxisKeyTuple<string, PlacementPosition>(axisName, placementPosition);
            if (this.NewYAxes.TryGetValue(key, out AxisInformation result))
            {
                return result;
            }
            
            LoggerProvider.Logger.Error(axisName + " key is not available in Y-Axis collection");
            throw new KeyNotFoundException(axisName + " key is not available in Y-Axis collection");
        }

        /// <summary>
        /// Method for Clearing Axes Information
        /// </summary>
        /// <param name="isCreateDefaultAxes">Whether the default axes are created again</param>
        internal void Clear(bool isCreateDefaultAxes)
        {
            this.NewXAxes.Clear();
            this.NewYAxes.Clear();
            
            if (isCreateDefaultAxes)
            {
                this.CreateAndAddDefaultAxes();
            }
        }

        /// <summary>
        /// Get the default X axis.
        /// </summary>        
        internal string GetDefaultXAxis()
        {
            return this.userDefinedDefaultXAxis;
        }

        /// <summary>
        /// Get the default Y axis.
        /// </summary>       
        internal string GetDefaultYAxis()
        {
            return this.userDefinedDefaultYAxis;
        }

        /// <summary>
        /// Set the default axes.
        /// </summary>
        /// <param name="xAxis">X axis name</param>
        /// <param name="yAxis">Y axis name</param>
        internal void SetDefaultAxes(string xAxis, string yAxis)
        {
            this.userDefinedDefaultXAxis = xAxis;
            this.userDefinedDefaultYAxis = yAxis;
        }

        /// <summary>
        /// Create and add the default axes
        /// </summary>
        private void CreateAndAddDefaultAxes()
        {
            this.userDefinedDefaultXAxis = DefaultXAxis;
            this.userDefinedDefaultYAxis = DefaultYAxis;

            var x = new LinearAxis(this.userDefinedDefaultXAxis, AxisType.X);
            var y = new LinearAxis(this.userDefinedDefaultYAxis, AxisType.Y);

            this.NewXAxes.Add(new AxisKeyTuple<string, PlacementPosition>(x.UnitName, x.AxisPlacementPosition), x);
            this.NewYAxes.Add(new AxisKeyTuple<string, PlacementPosition>(y.UnitName, y.AxisPlacementPosition), y);
        }

        /// <summary>
        /// Gets the associated Chart.
        /// </summary>
        public IChartControl Chart
        {
            get
            {
                return this.chart;
            }
        }

        /// <summary>
        /// Ons the chart attached.
        /// </summary>
        /// <param name="chartControl">The chart control.</param>
        public void OnChartAttached(IChartControl chartControl)
        {
            this.chart = chartControl;
            if (this.chart == null)
            {
                throw new InvalidCastException("IChartControl does not contain IChartControlInternal");
            }

            this.drawingHandler = this.chart.DrawingHandler as IUIDrawingHandlerInternal;
        }

        /// <summary>
        /// Ons the chart detaching.
        /// </summary>
        public void OnChartDetaching()
        {
            this.chart = null;
            this.drawingHandler = null;
        }

        /// <summary>
        /// Releases all the Resources
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases all the Resources
        /// </summary>
        /// <param name="disposing">Boolean value for Disposing Field</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    ////// dispose managed state (managed objects). 
                    if (this.NewXAxes != null)
                    {
                        this.NewXAxes.Clear();
                        this.NewXAxes.Dispose();
                    }

                    if (this.NewYAxes != null)
                    {
                        this.NewYAxes.Clear();
                        this.NewYAxes.Dispose();
                    }
                }

                // set large fields to null. 
                this.NewXAxes = null;
                this.NewYAxes = null;
                this.disposed = true;
            }
        }
    }
}
