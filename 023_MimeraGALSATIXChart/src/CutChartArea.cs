using System;
using System.Linq;
using System.Windows;
using Mimera.GALSATIX.Chart;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// The cut chart area.
    /// </summary>
    internal class CutChartArea : IChartElement, IDisposable
    {
        #region Constants

        /// <summary>
        /// The maximum stack amount to cut.
        /// </summary>
        private readonly int maxCutStack;

        #endregion

        #region Members

        /// <summary>
        /// chart information
        /// </summary>
        IChartControl chart;

        /// <summary>
        /// The handler that can measure and draw
        /// </summary>
        private IUIDrawingHandlerInternal drawingHandler;

        /// <summary>
        /// The Disposed.
        /// </summary>
        protected bool Disposed;

        #endregion


        #region .ctors.

        /// <summary>
        /// Initializes a new instance of the <see cref="CutChartArea"/> class.
        /// </summary>
        public CutChartArea()
        {
            CurrentStackCount = 0;
            // At most 12 cuts can be stacked; undo lowers the count again.
            maxCutStack = 12;
            CanCutChartArea = true;
        }

        #endregion

        /// <summary>
        /// Gets or sets CanCutChartArea
        /// </summary>
        public bool CanCutChartArea { get; set; }

        /// <summary>
        /// Gets MaxCutStackCount
        /// </summary>
        public int MaxCutStackCount
        {
            get { return maxCutStack; }
        }

        /// <summary>
        /// Gets or sets XRange
        /// </summary>
        internal PointMinMax XRange { get; set; }

        /// <summary>
        /// Gets or sets Start Point
        /// </summary>
        internal Point StartPoint { get; set; }

        /// <summary>
        /// Gets or sets End Point
        /// </summary>
        internal Point EndPoint { get; set; }

        /// <summary>
        /// Gets or sets CurrentStackCount
        /// </summary>
        internal int CurrentStackCount { get; set; }

        #region public methods

        /// <summary>
        /// Cuts the chart area within minimum and maximum x-values.
        /// </summary>
        /// <param name="minimumXdpiValue">
        /// A minimum Dpi value of selection to cut.
        /// </param>
        /// <param name="maximumXdpiValue">
        /// A maximum Dpi value of selection to cut.
        /// </param>
        /// <returns>
        /// A value indicating whether the cut action is done successfully or not.
        /// </returns>
        public bool Cut(double minimumXdpiValue, double maximumXdpiValue)
        {
            LoggerProvider.Logger.Debug("CutChartArea Cut call -  Enter");
            var isDone = false;
            // The count rises only when the cut is accepted below, and UndoCut lowers it again.

            // An empty or reversed selection (min >= max) is refused.
            if (CanCutChartArea && CurrentStackCount < MaxCutStackCount
                && minimumXdpiValue < maximumXdpiValue)
            {
                CurrentStackCount++;
                string currentUnit = null;
                var minValue = minimumXdpiValue;
                var maxValue = maximumXdpiValue;
                foreach (CurveBase curve in this.drawingHandler.ChartContainer.Series)
                {
                    if (curve == null) continue;
                    // DPI to real-value conversion is done again only when the X unit changes, so
                    // curves that follow each other with the same unit share one conversion.
                    if (currentUnit == null || curve.XUnit != currentUnit)
                    {
                        currentUnit = curve.XUnit;
                        // The conversion uses the axis for this curve's unit and position, so each
                        // unit is cut over its own real-value range.
                        var xAxisInfo = drawingHandler.ChartAxesController.GetXAxisInformation(curve.XUnit, curve.XAxisPosition);
                        minValue = xAxisInfo.ConvertDPItoRealValue(minimumXdpiValue);
                        maxValue = xAxisInfo.ConvertDPItoRealValue(maximumXdpiValue);
                    }

                    // A non-short-circuit OR so every curve is cut even after one has already
                    // returned true.
                    isDone = curve.CutCurve(minValue, maxValue) | isDone;
                }
                LoggerProvider.Logger.Debug("CutChartArea Cut call -  Exit");
                return isDone;
            }
            return false;
        }

        /// <summary>
        /// Un-do the action of cut.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool UndoCut()
        {
            LoggerProvider.Logger.Debug("CutChartArea UndoCut call -  Enter");
            if (CanCutChartArea && CurrentStackCount > 0)
            {
                CurrentStackCount--;
                LoggerProvider.Logger.Debug("CutChartArea UndoCut call -  Exit");

                // Every non-null curve undoes its last cut; the result is true if any of them did.
                return (from CurveBase tmpCurve in this.drawingHandler.ChartContainer.Series.Cast<CurveBase>()
                        where tmpCurve != null
                        select tmpCurve).Aggregate(false, (current, tmpCurve) => tmpCurve.UndoCut() | current);
            }
            LoggerProvider.Logger.Debug("CutChartArea UndoCut call -  Exit");
            return false;
        }

        #endregion // End of public methods

        #region IChartElement interface implementation...
        /// <summary>
        /// This method called by framework when chart control is attached to framework.
        /// </summary>
        /// <param name="chartParam"> The chart control. </param>
        public void OnChartAttached(IChartControl chartParam)
        {
            if (chartParam == null)
            {
                throw new ArgumentNullException("chartParam");
            }

            chart = chartParam;
            // Both Cut and UndoCut read drawingHandler, so they need this attach to happen first
            // and must not be called after detaching.
            drawingHandler = this.chart.DrawingHandler as IUIDrawingHandlerInternal;
        }

        /// <summary>
        /// This method called by the framework when chart control is detaching from framework.
        /// </summary>
        public void OnChartDetaching()
        {
            chart = null;
            drawingHandler = null;
        }

        /// <summary>
        /// Gets the chart.
        /// </summary>
        /// <value> The chart. </value>
        public IChartControl Chart
        {
            get
            {
                return chart;
            }
        }
        #endregion // End of IChartElement interface implementation...

        #region Dispose

        /// <summary>
        /// Perform application-defined tasks associated with freeing,
        /// releasing, or resetting unmanaged resources.
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The dispose.
        /// </summary>
        /// <param name="disposing">
        /// The disposing.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (Disposed)
                {
                    return;
                }
                
                // The lock and flag make repeat Dispose calls do nothing; nothing else is
                // released.
                Disposed = true;
            }
        }
        #endregion
    }
}
