/*
 * Keeps one value in memory under a fixed key and checks it with a validator on request. Set
 * accepts any value without checking, so an invalid value shows up only when Validate is called.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    using System;
    using Solrato.Platform20.Common.Validation;
    using System.Collections.Generic;

    public sealed class SimpleParameter<T> : IParameter<T>
    {
        private T _value;

        private readonly IValidator<T> _validator;

        public SimpleParameter(
            ParameterKey key,
            T initial,
            IValidator<T> validator)
        {
            Key = key;
            _value = initial;
            _validator = validator ?? throw new ArgumentNullException(nameof(validator));
        }

        public void Set(T newValue)
        {
            _value = newValue;
        }

        public IEnumerable<ValidationError> Validate()
        {
            // Validates the value held at call time, so the result reflects the latest Set.
            return _validator.Validate(_value);
        }

        public ParameterKey Key { get; }

        public T Get()
        {
            return _value;
        }
    }
}
