/*
 * Wraps another parameter and runs a callback after each real change of value, passing reads, the
 * key and validation straight through. A write that equals the current value under the given
 * comparer (EqualityComparer<T>.Default unless another is supplied) is ignored and fires no
 * reaction.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    using System;
    using System.Collections.Generic;
    using Solrato.Platform20.Common.Validation;

    public sealed class ReactionParameter<T> : IParameter<T>
    {
        private readonly IParameter<T> _usePredipParameter;

        private readonly Action<T> _reaction;
        private readonly IEqualityComparer<T> _comparer;

        public ReactionParameter(
            IParameter<T> parameter,
            Action<T> reaction)
            : this(parameter, reaction, EqualityComparer<T>.Default)
        {
        }

        public ReactionParameter(
            IParameter<T> parameter,
            Action<T> reaction,
            IEqualityComparer<T> comparer)
        {
            _usePredipParameter = parameter ?? throw new ArgumentNullException(nameof(parameter));
            _reaction = reaction ?? throw new ArgumentNullException(nameof(reaction));
            _comparer = comparer ?? throw new ArgumentNullException(nameof(comparer));
        }

        public ParameterKey Key => _usePredipParameter.Key;

        public T Get()
        {
            return _usePredipParameter.Get();
        }

        public void Set(T newValue)
        {
            // The check uses the wrapped parameter's current value, so setting 5 when it already
            // holds 5 neither writes nor reacts.
            if (_comparer.Equals(this.Get(), newValue))
                return;

            _usePredipParameter.Set(newValue);

            // The reaction runs only after the wrapped Set returns, so the new value is already
            // stored; if that Set throws, the reaction is skipped.
            _reaction(newValue);
        }

        public IEnumerable<ValidationError> Validate()
        {
            return _usePredipParameter.Validate();
        }
    }
}
