using System;

using Solrato.Platform20.Common.Patterns.Values;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    /// <summary>
    /// Implementing <see cref="IValue{T}"/> to provide a gateway to access
    /// the <see cref="IParameter{T}"/>'s through this interface.
    /// </summary>
    /// <typeparam name="T">The type of the parameter to access.</typeparam>
    public sealed class ParameterValue<T>
        : IValue<T>
    {
        #region Constructors and Destructors

        public ParameterValue(IParameter<T> parameter)
        {
            Parameter = parameter ?? throw new ArgumentNullException(nameof(parameter));
        }
        #endregion

        #region Public Properties

        private IParameter<T> Parameter { get; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Every read goes to the parameter, so nothing is cached between calls.
        /// </summary>
        public T GetValue() => Parameter.Get();

        /// <summary>
        /// The parameter is read back after setting, so the caller gets whatever the parameter
        /// actually stored, which may differ from newValue.
        /// </summary>
        public T SetValue(T newValue)
        {
            Parameter.Set(newValue);

            return GetValue();
        }

        #endregion
    }
}
