namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Available zone control strategy
    /// </summary>
    public enum ControlType
    {
        /// <summary>
        /// Not specified
        /// </summary>
        None,
        /// <summary>
        /// Positive control zones
        /// </summary>
        PositiveControl,
        /// <summary>
        /// Negative control zones
        /// </summary>
        NegativeControl,
        /// <summary>
        /// Blank control zones
        /// </summary>
        BlankControl
    }
}
