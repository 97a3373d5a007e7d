namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Defines the direction of the chart coordinate system.
    /// </summary>
    public enum Direction
    {
        /// <summary>Direction towards right.</summary>
        Center,
        
        /// <summary>Direction towards up.</summary>
        Above,
        
        /// <summary>Direction towards down.</summary>
        Below
    }
}
