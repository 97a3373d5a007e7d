namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// Context for parameter key.
    /// </summary>
    public interface IParameterKeyContext
    {
        /// <summary>
        /// Create a parameter key from a context.
        /// <param name="parameterId">The parameter identifier</param>
        /// <returns>A key that identifies the parameter by name and context</returns>
        /// </summary>
        ParameterKey<T> CreateKey<T>(string parameterId);
    }
}
