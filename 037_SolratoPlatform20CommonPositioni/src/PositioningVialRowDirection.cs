namespace Solrato.Platform20.Common.Positioning
{
    /// <summary>
    /// Defines how vials are traversed to find a free space for a vial.
    /// </summary>
    public enum PositioningVialRowDirection
    {
        /// <summary>
        /// Traverse the list in column wise order, e.g. 1,A, 2,A, 3,A, ..., 12,A, 1,B, ... 
        /// </summary>
        Column,
        
        /// <summary>
        /// Traverse a list of vial lists in row-wise order, e.g. A,1; A,2; A,3;.... A,12; B,1; ...
        /// </summary>
        /// <remarks>
        /// Denoted in sample B on the Sample Rack tab as <see cref="Column"/> (that is row-direction)
        /// </remarks>
        Row
    }
}
