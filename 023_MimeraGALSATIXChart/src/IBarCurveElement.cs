namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Bar-curve element interface.
    /// </summary>
    public interface IBarCurveElement
    {
        /// <summary>
        /// Gets or sets the type of the bar.
        /// </summary>
        /// <value>The type of the bar.</value>
        BarTypes BarType { get; set; }

        /// <summary>
        /// Gets or sets the stack level.
        /// </summary>
        /// <value>The stack level.</value>
        int StackLevel { get; set; }
    }
}
