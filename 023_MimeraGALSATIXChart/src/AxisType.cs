namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// This enumeration stores the types of axis.
    /// </summary>
    public enum AxisType
    {
        /// <summary>X Axis.</summary>
        X,
        /// <summary>Y Axis.</summary>
        Y
    }
}
