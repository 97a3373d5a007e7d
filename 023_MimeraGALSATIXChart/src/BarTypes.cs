namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Enumerates the type of bar.
    /// </summary>
    public enum BarTypes
    {
        /// <summary>
        /// Normal bar.
        /// </summary>
        Normal,
        /// <summary>
        /// Stacked bar.
        /// </summary>
        Stacked,
        /// <summary>
        /// Not a bar; left out of the stack levels.
        /// </summary>
        None
    }
}
