namespace Solrato.Platform20.Control.Chart.ViewModels
{
    /// <summary>
    /// Callback from the JalviRoCurveViewModel to the view
    /// </summary>
    public interface IChartRulerCallback
    {
        /// <summary>
        /// Notification that alignment ruler position has changed
        /// </summary>
        void AlignmentRulerDragged();

        /// <summary>
        /// Curve Ruler moved
        /// </summary>
        void ResponseRulerMoved();

        /// <summary>
        /// Query for the right most position, in terms of logical coordinates
        /// </summary>
        /// <returns>Returns the right most logical position</returns>
        double RightMostPosition();

        /// <summary>
        /// Query for the Curve Ruler Max value, if it is available
        /// </summary>
        /// <returns>It returns Double.NaN, if the property is not available</returns>
        double RulerCurveMax();

        /// <summary>
        /// Query for the Curve Ruler Min value
        /// </summary>
        /// <returns>It returns Double.NaN, if the property is not available</returns>
        double RulerCurveMin();
    }
}
