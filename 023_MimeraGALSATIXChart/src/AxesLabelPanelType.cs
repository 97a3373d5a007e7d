namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Defines the panel type of axes label should correspond to.
    /// </summary>
    public enum AxesLabelPanelType
    {
        /// <summary>All available axes label as seperate entity.</summary>
        All,
        /// <summary>Axes label for left side of control.</summary>
        Left,
        /// <summary>Axes label for right side of control.</summary>
        Right,
        /// <summary>Axes label for top side of control.</summary>
        Top,
        /// <summary>Axes label for bottom side of control.</summary>
        Bottom
    }
}
