using System;
using System.Collections.Generic;
using System.Linq;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Container class for x- and y-axes and axis labels. Allows calls for adding and removal of axes.
    /// </summary>
    public class ChartAxes : IChartElement, IChartAxes, IDisposable
    {
        #region Private Members

        /// <summary>
        /// Controller class for all (XYChart) axes.
        /// </summary>
        private AxesController axesController;

        /// <summary>
        /// Label handling and positioning.
        /// </summary>
        private AxesLabels axisLabels;

        /// <summary>
        /// Chart control associated with chart
        /// </summary>
        private IChartControl chart;

        #endregion

        #region Public Properties

        /// <summary>
        /// Axis labels
        /// </summary>
        public AxesLabels AxisLabels
        {
            // Null until OnChartAttached runs, since the labels are created on attach.
            get
            {
                return axisLabels;
            }
        }
        #endregion Public Properties
      
        #region Public Methods

        /// <summary>
        /// Adds Axis Id.
        /// </summary>
        /// <param name="information">Axis Information instance</param>
        public void Add(AxisInformation information)
        {
            // Throws a NullReferenceException before attach or after detach, because
            // axesController is only set while attached.
            LoggerProvider.Logger.Debug("Chart Axes Add call -  Enter");
            axesController.Add(information);
            LoggerProvider.Logger.Debug("Chart Axes Add call -  Exit");
        }

        /// <summary>
        /// Deletes Axis Id.
        /// </summary>
        /// <param name="unitName">unit name</param>
        /// <param name="axisPlacementPosition">placement value(Left, Right, Top, Bottom)</param>
        /// <param name="axisTpe">Axis type</param>
        /// <returns>Is Removed (Bool)</returns>
        public bool Remove(string unitName, PlacementPosition axisPlacementPosition, AxisType axisTpe)
        {
            LoggerProvider.Logger.Debug("Chart Axes Delete call -  Enter");
            AxisInformation axisInformation;
            // Any axis type other than XAxis is looked up among the Y axes.
            if (axisTpe == AxisType.X)
            {
                axisInformation = axesController.GetXAxisInformation(unitName, axisPlacementPosition);
                if (axisInformation != null)
                {
                    LoggerProvider.Logger.Debug("Chart Axes Delete call -  Exit");
                    // Returns the controller's result, so a found axis can still report false if
                    // the controller declines the removal.
                    return axesController.Remove(axisInformation);
                }

                LoggerProvider.Logger.Debug("Chart Axes Delete call -  Exit");
                // False means no X axis matches this unit and placement.
                return false;
            }

            axisInformation = axesController.GetYAxisInformation(unitName, axisPlacementPosition);
            if (axisInformation != null)
            {
                LoggerProvider.Logger.Debug("Chart Axes Delete call -  Exit");
                return axesController.Remove(axisInformation);
            }

            LoggerProvider.Logger.Debug("Chart Axes Delete call -  Exit");
            // False means no Y axis matches this unit and placement.
            return false;
        }

        /// <summary>
        /// Clear all axes without doing the re-sizing/space re-calc of assigned space for the respective axes.
        /// </summary>  
        public void Clear(bool isCreateDefaultAxes = true)
        {
            LoggerProvider.Logger.Debug("Chart Axes Clear call -  Enter");
            // With isCreateDefaultAxes true, the default set is left to the controller to
            // recreate; pass false to leave the chart with no axes.
            axesController.Clear(isCreateDefaultAxes);
            LoggerProvider.Logger.Debug("Chart Axes Clear call -  Exit");
        }

        /// <summary>
        /// To set the available default axis unit for the curves
        /// </summary>
        /// <param name="unitNameX">unit Name X</param>
        /// <param name="axisYUnitName">Y axis unit name</param>
        public void SetDefaultAxisForCurves(string unitNameX, string axisYUnitName)
        {
            LoggerProvider.Logger.Debug("Chart Axes SetDefaultAxisForCurves call -  Enter");
            // Both unit names go to the controller unchecked; this class adds no validation.
            axesController.SetDefaultAxes(unitNameX, axisYUnitName);
            LoggerProvider.Logger.Debug("Chart Axes SetDefaultAxisForCurves call -  Exit");
        }

        /// <summary>
        /// Get X - Axis information
        /// </summary>
        /// <param name="axisName">Axis Name</param>
        /// <param name="placementPosition">axis placement position</param>
        /// <returns>Axis Information</returns>
        public AxisInformation GetXAxisInformation(string axisName, PlacementPosition placementPosition)
        {
            return axesController.GetXAxisInformation(axisName, placementPosition);
        }

        /// <summary>
        /// Get Y - Axis information
        /// </summary>
        /// <param name="axisName">Axis Name</param>
        /// <param name="placementPosition">axis placement position</param>
        /// <returns>Axis Information</returns>
        public AxisInformation GetYAxisInformation(string axisName, PlacementPosition placementPosition)
        {
            return axesController.GetYAxisInformation(axisName, placementPosition);
        }

        /// <summary>
        /// Get all bottom x axis
        /// </summary>
        /// <returns>string list</returns>
        public List<string> GetAllBottomXAxes()
        {
            // Yields unit names in the controller's dictionary order; units placed at both top and
            // bottom show up in both lists.
            return axesController.NewXAxes.Where(axis => axis.Key.AxisPlacementPosition == PlacementPosition.Bottom).Select(axis => axis.Key.AxisUnit).ToList();
        }

        /// <summary>
        /// Get all top x axis 
        /// </summary>
        /// <returns>string list</returns>
        public List<string> GetAllTopXAxes()
        {
            return axesController.NewXAxes.Where(axis => axis.Key.AxisPlacementPosition == PlacementPosition.Top).Select(axis => axis.Key.AxisUnit).ToList();
        }

        /// <summary>
        /// Get all left y axis 
        /// </summary>
        /// <returns>string list</returns>
        public List<string> GetAllLeftYAxes()
        {
            // An empty list means no left Y axes; it is never null while attached.
            return axesController.NewYAxes.Where(axis => axis.Key.AxisPlacementPosition == PlacementPosition.Left).Select(axis => axis.Key.AxisUnit).ToList();
        }

        /// <summary>
        /// Get all right y axis 
        /// </summary>
        /// <returns>string list</returns>
        public List<string> GetAllRightYAxes()
        {
            return axesController.NewYAxes.Where(axis => axis.Key.AxisPlacementPosition == PlacementPosition.Right).Select(axis => axis.Key.AxisUnit).ToList();
        }
        #endregion Public Methods

        #region - IChartElement implementation -

        /// <summary>
        /// Gets chart drawing area.
        /// </summary>
        public virtual IChartControl Chart
        {
            get
            {
                return chart;
            }
        }

        /// <summary>
        /// Called from the Chart-control when attach event is handled.
        /// </summary>
        /// <param name="chartControl">be attached chart</param>
        public virtual void OnChartAttached(IChartControl chartControl)
        {
            if (chartControl == null)
            {
                // Unlike ActiveCurveHolder, a null chart is rejected here instead of ignored.
                throw new System.ArgumentNullException("chartControl");
            }

            chart = chartControl;

            // The controller belongs to the chart's drawing handler and is shared with it, not
            // created here; this class only keeps a reference.
            axesController = chart.DrawingHandler.ChartAxesController;

            // Each attach creates fresh labels; labels from an earlier attach are not disposed
            // here.
            axisLabels = new AxesLabels();
            ((IChartElement)axisLabels).OnChartAttached(chart);
        }

        /// <summary>
        /// Called from Chart-control when detaching event is handled.
        /// </summary>
        public virtual void OnChartDetaching()
        {
            // The cast tolerates detaching before any attach, when axisLabels is still null.
            var axis = axisLabels as IChartElement;
            if (null != axis)
            {
                axis.OnChartDetaching();
            }

            chart = null;
            // axisLabels is kept after detach so Dispose can still release it.
            axesController = null;

        }
        #endregion - IChartElement implementation -

        #region IDisposable Members

        /// <summary>
        /// GetIsDisposed
        /// </summary>
        protected bool Disposed { get; set; }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // No finalizer is shown, so suppressing finalization here only matters for subclasses
            // that add one.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Overloaded dispose
        /// </summary>
        /// <param name="disposing">IsDisposing</param>
        protected virtual void Dispose(bool disposing)
        {
            // The lock and flag make repeated or concurrent Dispose calls release the labels once.
            lock (this)
            {
                if (Disposed)
                {
                    return;
                }

                // The labels are released only on an explicit Dispose, not from a finalizer path.
                if (disposing)
                {
                    if (null != axisLabels)
                    {
                        axisLabels.Dispose();
                    }
                }

                Disposed = true;
            }
        }

        #endregion
    }
}
