namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Enumerates options for the position of a data point relative to a bar.
    /// </summary>
    public enum DataPointPositionOnBar
    {
        /// <summary>
        /// Indicates that the data point should be plotted near the center of the bar.
        /// </summary>
        Center,

        /// <summary>
        /// Indicates that the data point should be plotted near the left of the bar.
        /// </summary>
        Left,

        /// <summary>
        /// Indicates that the data point should be plotted near the right of the bar.
        /// </summary>
        Right
    }
}
