using System.Windows;

namespace Mimera.GALSATIX.Chart.Pan
{
    /// <summary>
    /// Applies a pan by passing the start and end points to the chart's axes controller.
    /// </summary>
    class ChartPan : IPan
    {
        #region Properties

        /// <summary>
        /// Gets the chart in which pan is being applied.
        /// </summary>
        public IChartControl Chart { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the pan class for the given chart.
        /// </summary>
        public ChartPan(IChartControl chartParam)
        {
            Chart = chartParam;
        }

        #endregion

        #region IPan interface Members

        Point IPan.StartPoint { get { return startPoint; } set { startPoint = value; } }
        Point IPan.MovedPoint { get { return movedPoint; } set { movedPoint = value; } }

        private Point startPoint;
        private Point movedPoint;

        /// <summary>
        /// Performs the pan on a given chart area.
        /// </summary>
        /// <param name="currentPosition">The current position</param>
        /// <param name="movedPosition">The moved position</param>
        /// <returns>bool to indicate if pan has been done or not.</returns>
        public bool PerformPan(Point currentPosition, Point movedPosition)
        {
            // The points are stored before the axes update, so the IPan accessors reflect the most
            // recent pan.
            startPoint = currentPosition;
            movedPoint = movedPosition;

            //Update axes of the chart
            this.Chart.DrawingHandler.ChartAxesController.UpdateAxesForPan(this.startPoint, this.movedPoint);

            // Always reports success, so PanHandler always redraws after a pan that was not
            // handled.
            return true;
        }

        #endregion

    }
}
