namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources
{
    /// <summary>
    /// Parameter source data.
    /// </summary>
    public interface IParameterSource<TObject, TValue>
    {
        /// <summary>
        /// Get value.
        /// </summary>
        /// <param name="source">Source.</param>
        /// <returns>Value.</returns>
        TValue Get(TObject source);

        /// <summary>
        /// Set value.
        /// </summary>
        /// <param name="source">Source.</param>
        /// <param name="value">Value.</param>
        void Set(TObject source, TValue value);
    }
}
