using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Mimera.GALSATIX.Chart
{
    internal class BackCanvasDrawingsController : IChartElement, IDisposable
    {
        /// <summary>
        /// Each drawing maps to the margin it asks for on every side. Placement walks this map in
        /// enumeration order, so drawings stack outward in that order.
        /// </summary>
        private readonly Dictionary<BackCanvasDrawing, Thickness> backCanvasDrawings;
        private IChartControl chart;
        private IUIDrawingHandlerInternal drawingHandler;

        /// <summary>
        /// Set only by the first Dispose call. No other member reads it.
        /// </summary>
        protected bool Disposed;

        internal BackCanvasDrawingsController()
        {
          this.backCanvasDrawings = new Dictionary<BackCanvasDrawing, Thickness>();
        }

        /// <summary>
        /// None of the methods here read or write these totals. The grid widths and heights set in
        /// UpdateBoundariesForCanvas hold the values in use.
        /// </summary>
        internal double TotalLeftWidth { get; set; }

        internal double TotalRightWidth { get; set; }

        internal double TotalTopHeight { get; set; }

        internal double TotalBottomHeight { get; set; }

        /// <summary>
        /// Clears all the boundary values.
        /// </summary>
        public void ClearAllBoundaryValues()
        {
          LoggerProvider.Logger.Debug("BackCanvasDrawingsController ClearAllBoundaryValues call -  Enter");
            this.backCanvasDrawings.Clear();
            LoggerProvider.Logger.Debug("BackCanvasDrawingsController ClearAllBoundaryValues call -  Exit");
        }

        /// <summary>
        /// Updates the Boundary values.
        /// </summary>
        /// <param name="drawingElement">The drawing element.</param>
        /// <param name="boundaryValue">The boundary value.</param>
        public void UpdateBoundaryValue(BackCanvasDrawing drawingElement, Thickness boundaryValue)
        {
          LoggerProvider.Logger.Debug("BackCanvasDrawingsController UpdateBoundaryValue call -  Enter");

          if (drawingElement == null)
          {
            throw new ArgumentNullException("drawingElement");
          }

          // Re-registering a drawing replaces its margins and keeps the drawing's place in the
          // stacking order; a new drawing is added.
          if (this.backCanvasDrawings.ContainsKey(drawingElement))
          {
            this.backCanvasDrawings[drawingElement] = boundaryValue;
          }
          else
          {
            this.backCanvasDrawings.Add(drawingElement, boundaryValue);
          }
          LoggerProvider.Logger.Debug("BackCanvasDrawingsController UpdateBoundaryValue call -  Exit");
        }

        /// <summary>
        /// Resizes the canvases so that BackCanvas is ready to accept IDrawingElements
        /// </summary>
        public void UpdateBoundariesForCanvas()
        {
          LoggerProvider.Logger.Debug("BackCanvasDrawingsController UpdateBoundariesForCanvas call -  Enter");

          double leftItemsBoundary = 0.0;
          double rightItemsBoundary = 0.0;
          double topItemsBoundary = 0.0;
          double bottomItemsBoundary = 0.0;

            // Each side is the sum of all drawings' margins on that side. For example, drawings
            // with Left 10 and 15 need a left column of 25.
            foreach (KeyValuePair<BackCanvasDrawing, Thickness> boundaryValue in this.backCanvasDrawings)
            {
              leftItemsBoundary = boundaryValue.Value.Left + leftItemsBoundary;
              topItemsBoundary = boundaryValue.Value.Top + topItemsBoundary;

              rightItemsBoundary = boundaryValue.Value.Right + rightItemsBoundary;
              bottomItemsBoundary = boundaryValue.Value.Bottom + bottomItemsBoundary;
            }

            //setting the rows and columns
            Grid chartGrid = this.drawingHandler.ChartGrid;
            // Uses column 0 and 2 and row 0 and 2 as the outer margins around the plot cell.
            // Taking the larger of the sum and MinWidth/MinHeight keeps a margin from dropping
            // below its minimum, even with no drawings.
            leftItemsBoundary = Math.Max(leftItemsBoundary, this.drawingHandler.ChartGrid.ColumnDefinitions[0].MinWidth);
            rightItemsBoundary = Math.Max(rightItemsBoundary, this.drawingHandler.ChartGrid.ColumnDefinitions[2].MinWidth);
            topItemsBoundary = Math.Max(topItemsBoundary, this.drawingHandler.ChartGrid.RowDefinitions[0].MinHeight);
            bottomItemsBoundary = Math.Max(bottomItemsBoundary, this.drawingHandler.ChartGrid.RowDefinitions[2].MinHeight);

            // Comply to resize of grid and so setting .Width and .Height is not required
            chartGrid.RowDefinitions[0].Height = new GridLength(topItemsBoundary);
            chartGrid.RowDefinitions[2].Height = new GridLength(bottomItemsBoundary);

            chartGrid.ColumnDefinitions[0].Width = new GridLength(leftItemsBoundary);
            chartGrid.ColumnDefinitions[2].Width = new GridLength(rightItemsBoundary);

          LoggerProvider.Logger.Debug("BackCanvasDrawingsController UpdateBoundariesForCanvas call -  Exit");
        }

        /// <summary>
        /// Gets the placement location.
        /// </summary>
        /// <param name="drawingElement">The drawing element.</param>
        /// <returns>The placement location of the drawing element.</returns>
        public BackCanvasDrawingLevelLocation GetPlacementLocation(BackCanvasDrawing drawingElement)
        {
          LoggerProvider.Logger.Debug("BackCanvasDrawingsController GetPlacementLocation call -  Enter");

          BackCanvasDrawingLevelLocation levelLocation = new BackCanvasDrawingLevelLocation();
            double zeroPointX = 0.0;
            double bottomWidth = 0.0;

            double zeroPointY = 0.0;
            double bottomHeight = 0.0;

            // Throws for an unregistered drawing, and also for null, because ContainsKey rejects a
            // null key.
            if(this.backCanvasDrawings.ContainsKey(drawingElement))
            {
            // Traverse through each element till the particular drawing element
            foreach(KeyValuePair<BackCanvasDrawing,Thickness> boundaryEntry in this.backCanvasDrawings)
            {
              // The running sums give the inner edge of the current drawing's band. Drawings
              // enumerated before it sit nearer the plot area.
              zeroPointX = boundaryEntry.Value.Left + zeroPointX;
              zeroPointY = boundaryEntry.Value.Top + zeroPointY;
              
              bottomWidth = boundaryEntry.Value.Right + bottomWidth;
              bottomHeight = boundaryEntry.Value.Bottom + bottomHeight;

              // Each running sum is capped at the current grid margin, so a drawing whose offset
              // exceeds the margin is pinned to the margin's edge. For example, a running sum of
              // 30 with a 25-wide column gives 25.
              zeroPointX = Math.Min(zeroPointX, drawingHandler.ChartGrid.ColumnDefinitions[0].Width.Value);
              bottomWidth = Math.Min(bottomWidth, drawingHandler.ChartGrid.ColumnDefinitions[2].Width.Value);

              zeroPointY = Math.Min(zeroPointY, drawingHandler.ChartGrid.RowDefinitions[0].Height.Value);
              bottomHeight = Math.Min(bottomHeight, drawingHandler.ChartGrid.RowDefinitions[2].Height.Value);

              // The corners are in back-canvas coordinates with Y downward. With a reference
              // height of 400 and a bottom sum of 20, BottomLeft.Y is 380.
              levelLocation.BottomLeft = new Point(zeroPointX, drawingHandler.BackCanvasReferenceHeight - bottomHeight);
              levelLocation.TopRight = new Point(drawingHandler.BackCanvasReferenceWidth - bottomWidth, zeroPointY);

              // The loop stops at the requested drawing, so the corners include its own margins
              // and all earlier ones, while the widths are its own margins alone.
              if(object.Equals(boundaryEntry.Key, drawingElement))
              {
                levelLocation.LeftWidth = boundaryEntry.Value.Left;
                levelLocation.TopHeight = boundaryEntry.Value.Top;
                levelLocation.RightWidth = boundaryEntry.Value.Right;
                levelLocation.BottomHeight = boundaryEntry.Value.Bottom;
              

                break;
              }
            }
            }
            else
            {
              throw new InvalidOperationException("Back canvas drawing not found");
            }
          LoggerProvider.Logger.Debug("BackCanvasDrawingsController GetPlacementLocation call -  Exit");
          return levelLocation;
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        public void Clear()
        {
          LoggerProvider.Logger.Debug("BackCanvasDrawingsController Clear call -  Enter");
          this.backCanvasDrawings.Clear();
          LoggerProvider.Logger.Debug("BackCanvasDrawingsController Clear call -  Exit");
        }

        #region IChartElement Members

        /// <summary>
        /// Gets the Chart that is associated with this element.
        /// </summary>
        public virtual IChartControl Chart
        {
            get
            {
                return this.chart;
            }
        }

        /// <summary>
        /// Called when [chart attached].
        /// </summary>
        /// <param name="chartParam">The chart param.</param>
        public virtual void OnChartAttached(IChartControl chartParam)
        {
            if (chartParam == null)
            {
                throw new ArgumentNullException("chartParam");
            }

            chart = chartParam;

            // This becomes null if the chart's handler does not implement
            // IUIDrawingHandlerInternal. UpdateBoundariesForCanvas and GetPlacementLocation then
            // fail on first use.
            drawingHandler = chart.DrawingHandler as IUIDrawingHandlerInternal;
        }

        /// <summary>
        /// Called when [chart detaching].
        /// </summary>
        public virtual void OnChartDetaching()
        {
            chart = null;
            drawingHandler = null;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the flag is set, and only the first call sets it. The map and the chart
            // references are kept.
            lock (this)
            {
                if (Disposed)
                {
                    return;
                }
                else
                {
                    Disposed = true;
                }
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public virtual void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    /// <summary>
    /// Describes one drawing's band. The corners bound the area it is placed against, and the four
    /// sizes are that drawing's own margins.
    /// </summary>
    public struct BackCanvasDrawingLevelLocation
    {
        private double bottomHeight;
        private Point bottomLeft;
        private double leftWidth;
        private double rightWidth;
        private double topHeight;
        private Point topRight;

        public BackCanvasDrawingLevelLocation(BackCanvasDrawingLevelLocation newValue)
        {
            bottomLeft = newValue.bottomLeft;
            topRight = newValue.topRight;

            leftWidth = newValue.leftWidth;
            rightWidth = newValue.rightWidth;
            topHeight = newValue.topHeight;
            bottomHeight = newValue.bottomHeight;
        }

        /// <summary>
        /// The corners start at (0,0). GetPlacementLocation fills them in; this constructor does
        /// not.
        /// </summary>
        public BackCanvasDrawingLevelLocation(Thickness boundary)
        {
            leftWidth = boundary.Left;
            rightWidth = boundary.Right;

            topHeight = boundary.Top;
            bottomHeight = boundary.Bottom;

            bottomLeft = new Point();
            topRight = new Point();
        }

        /// <summary>
        /// Gets or sets the bottom left coordinate.
        /// </summary>
        /// <value>The bottom left coordinate.</value>
        public Point BottomLeft
        {
            get
            {
                return bottomLeft;
            }
            set
            {
                bottomLeft = value;
            }
        }

        /// <summary>
        /// Gets or sets the top right coordinate.
        /// </summary>
        /// <value>The top right coordinate.</value>
        public Point TopRight
        {
            get
            {
                return topRight;
            }
            set
            {
                topRight = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the left canvas.
        /// </summary>
        /// <value>The width of the left canvas.</value>
        public double LeftWidth
        {
            get
            {
                return leftWidth;
            }
            set
            {
                leftWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the right canvas.
        /// </summary>
        /// <value>The width of the right canvas.</value>
        public double RightWidth
        {
            get
            {
                return rightWidth;
            }
            set
            {
                rightWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the top canvas.
        /// </summary>
        /// <value>The height of the top canvas.</value>
        public double TopHeight
        {
            get
            {
                return topHeight;
            }
            set
            {
                topHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the bottom canvas.
        /// </summary>
        /// <value>The height of the bottom canvas.</value>
        public double BottomHeight
        {
            get
            {
                return bottomHeight;
            }
            set
            {
                bottomHeight = value;
            }
        }
    }
}
