namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    using ParameterSources;
    using Platform20.Common.Validation;

    /// <summary>
    /// A model of parameters for a method.
    /// </summary>
    public interface IParameterRepository
    {
        /// <summary>
        /// Creates a parameter object that can be used to alter the value of the parameter with the given key.
        /// </summary>
        /// <typeparam name="T">Type of value.</typeparam>
        /// <param name="key">Key.</param>
        /// <param name="parameter">Parameter.</param>
        /// <returns>Whether or not the parameter was found.</returns>
        bool TryGetParameter<T>(ParameterKey<T> key, out IParameter<T> parameter);
    }

    /// <summary>
    /// A 'template' for parameters of a specific type, that handles getting and setting the value from the profile, as well as validation.
    /// </summary>
    /// <typeparam name="TType">The type of the parameter</typeparam>
    public interface IParameterTemplate<TType> : IValidator<IParameterModel, ParameterKey>
    {
        /// <summary>
        /// Reads a parameter of type <typeparamref name="TType"/> from the parameter context.
        /// </summary>
        TType Get(IParameterModel model, ParameterKey dataKey);
        /// <summary>
        /// Sets a parameter of type <typeparamref name="TType"/> to the parameter context.
        /// </summary>
        void Set(IParameterModel model, ParameterKey dataKey, TType newValue);
    }

    /// <summary>
    /// A type-erased parameter token.
    /// </summary>
    public interface IParameterToken
    {
        /// <summary>
        /// Key of the main parameter that this token is based on
        /// </summary>
        ParameterKey CharacterizingKey { get; }
    }

    /// <summary>
    /// A means of specifying a parameter while building a command. This can be used to reference a parameter in the context of cross-validation, by keeping a handle on the parameter object.
    /// </summary>
    /// <typeparam name="TType">The type of the parameter</typeparam>
    public interface IParameterToken<TType> : IParameterToken
    {
        /// <summary>
        /// The parameters referenced behind this token,
        /// </summary>
        System.Collections.Generic.IEnumerable<IReadOnlyParameter<TType>> Parameters { get; }

        /// <summary>
        /// A parameter token will reference one (and only one) parameter at the highest level of the flattening hierarchy of the command. This parameter token may or may not underlie the validation of the token parameter.
        /// </summary>
        IReadOnlyParameter<TType> CommandLevelParameter { get; }
    }

    /// <summary>
    /// A writable parameter object of a specific type that validates itself, and can supply its current value as requested.
    /// </summary>
    public interface IParameter<TType> : IReadOnlyParameter<TType>, IValidator
    {
        /// <summary>
        /// Sets a new value for the parameter.
        /// </summary>
        void Set(TType newValue);
    }
}
