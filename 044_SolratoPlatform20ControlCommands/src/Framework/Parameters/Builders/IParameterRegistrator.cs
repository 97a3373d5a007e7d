namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders
{
    /// <summary>
    /// The parameter registrator.
    /// </summary>
    public interface IParameterRegistrator
    {
        /// <summary>
        /// Register a parameter.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        /// <typeparam name="TType">Type of value, which the parameter can have.</typeparam>
        void RegisterParameter<TType>(IParameter<TType> parameter);

        /// <summary>
        /// Register a parameter if it is not already existing.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        /// <typeparam name="TType">Type of value, which the parameter can have.</typeparam>
        void RegisterParameterIfNotExisting<TType>(IParameter<TType> parameter);
    }
}
