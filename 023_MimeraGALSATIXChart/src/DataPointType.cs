namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Type that specifies how a data point needs to be drawn.
    /// </summary>
    public enum DataPointType
    {
        /// <summary>
        /// Normal data point. Represented by line curve.
        /// </summary>
        Default,
        
        /// <summary>
        /// Discrete point. Represented by marker.
        /// </summary>
        Discrete
    }
}
