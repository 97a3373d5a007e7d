/*
 * Chooses the Tick subclass for an axis type and a tick kind, and passes the same placement,
 * position, interval and precision to its constructor. An axis type other than Linear, Log or
 * Category is logged and then rejected with NotImplementedException. The IChartElement members
 * only store the attached chart, and CreateTick is static and does not use it.
 */
using System;

namespace Mimera.GALSATIX.Chart.TickControl
{
    public class TickFactory : IChartElement
    {
        private IChartControl chartObj;
        
        public static Tick CreateTick(BackCanvasDrawingLevelLocation placementLevelLocation, PlacementPosition position, TickType tickType, LogicalAxisType axisType, double interval, int precision)
        {
            Tick tick;
            if (axisType == LogicalAxisType.Linear)
            {
                // For linear axes, only Minor selects the minor class, and every other tick type
                // gets a major tick.
                if (tickType == TickType.Minor)
                {
                    tick = new LinearMinorTick(placementLevelLocation, position, interval, precision);
                }
                else
                {
                    tick = new LinearMajorTick(placementLevelLocation, position, interval, precision);
                }
            }
            else if (axisType == LogicalAxisType.Log)
            {
                // For log and category axes, the test is reversed: only Major selects the major
                // class, and any other tick type gets a minor tick.
                if (tickType == TickType.Major)
                {
                    tick = new LogMajorTick(placementLevelLocation, position, interval, precision);
                }
                else
                {
                    tick = new LogMinorTick(placementLevelLocation, position, interval, precision);
                }
            }
            else if (axisType == LogicalAxisType.Category)
            {
                if (tickType == TickType.Major)
                {
                    tick = new CategoryMajorTick(placementLevelLocation, position, interval, precision);
                }
                else
                {
                    tick = new CategoryMinorTick(placementLevelLocation, position, interval, precision);
                }
            }
            else
            {
                // The message is logged before the exception is thrown, so callers that catch the
                // exception still leave a log entry.
                LoggerProvider.Logger.Error("Tick type not implemented : " + tickType);
                throw new NotImplementedException("Expected tick type not implemented");
            }
            return tick;
        }
        /// <summary>
        /// Gets the the instance of IChartControl attached.
        /// </summary>
        public IChartControl Chart
        {
            get { return chartObj; }
        }
        /// <summary>
        /// Called when the IChartControl is attached.
        /// </summary>
        /// <param name="chartControl">The IChartControl attached.</param>
        public void OnChartAttached(IChartControl chartControl)
        {
            // Only stores the reference, so attaching again replaces it.
            chartObj = chartControl;
        }
        /// <summary>
        /// Called when the IChartControl is detached.
        /// </summary>
        public void OnChartDetaching()
        {
            
        }
    }
}
