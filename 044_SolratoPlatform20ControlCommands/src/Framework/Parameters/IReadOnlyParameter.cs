namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    using Platform20.Common.Validation;

    /// <summary>
    /// A read-only parameter object of a specific type that validates itself, and can supply its current value as requested.
    /// </summary>
    /// <typeparam name="TType">The type of the parameter</typeparam>
    public interface IReadOnlyParameter<TType> : IValidator
    {
        /// <summary>
        /// Gets the key that identifies the parameter.
        /// </summary>
        ParameterKey Key { get; }

        /// <summary>
        /// Gets the current value of the parameter.
        /// </summary>
        /// <returns>The current value.</returns>
        TType Get();
    }
}
