namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters
{
    /// <summary>
    /// The two way converter.
    /// </summary>
    /// <typeparam name="TA">Type of data to convert.</typeparam>
    /// <typeparam name="TB">Type of data to convert.</typeparam>
    public interface ITwoWayConverter<TA, TB>
    {
        /// <summary>
        /// Convert value.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <returns>Value.</returns>
        TB Convert(TA value);

        /// <summary>
        /// Convert value.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <returns>Value.</returns>
        TA Convert(TB value);
    }
}
