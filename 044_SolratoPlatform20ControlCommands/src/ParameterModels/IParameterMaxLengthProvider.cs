namespace Solrato.Platform20.Control.CommandsBusiness.ParameterModels
{
    using JetBrains.Annotations;

    /// <summary>
    ///     Defines a parameter max length 
    /// </summary>
    [PublicAPI]
    public interface IParameterMaxLengthProvider
    {
        /// <summary>
        ///     Gets the value max length for a parameter
        /// </summary>
        /// <param name="parameterId">The parameter unique identifier</param>
        /// <returns>The max length</returns>
        int GetMaxLength(string parameterId);
    }
}
