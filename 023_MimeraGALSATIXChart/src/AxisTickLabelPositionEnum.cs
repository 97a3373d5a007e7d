namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Defines the tick label position of the chart control.
    /// </summary>
    public enum AxisTickLabelPositionEnum
    {
        /// <summary>Labels are put at the left/top of the stop.</summary>
        Prefix,
        /// <summary>Labels are put at the right/bottom of the stop.</summary>
        Suffix,
        /// <summary>Labels are put at the right and left sides.</summary>
        Complete
    }
}
