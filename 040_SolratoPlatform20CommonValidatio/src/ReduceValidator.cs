/*
 * Adapts a single-value validator to two or four inputs by first combining them with a Reducer
 * delegate and then validating only the combined value. The reducer runs on every Validate call
 * before the inner validator, and any exception it throws reaches the caller. Both constructors
 * reject a null delegate or validator up front.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Solrato.Platform20.Common.Validation
{
    [PublicAPI]
    public sealed class ReduceValidator<T1, T2, TReduced> : IValidator<T1, T2>
    {
        public ReduceValidator([NotNull] Func<T1, T2, TReduced> reducer, [NotNull] IValidator<TReduced> validator)
        {
            Reducer = reducer ?? throw new ArgumentNullException(nameof(reducer));
            Validator = validator ?? throw new ArgumentNullException(nameof(validator));
        }

        private Func<T1, T2, TReduced> Reducer { get; }

        private IValidator<TReduced> Validator { get; }

        public IEnumerable<ValidationError> Validate(T1 value1, T2 value2)
        {
            // The inner validator never sees the original inputs, only what Reducer returns.
            return Validator.Validate(Reducer(value1, value2));
        }
    }

    [PublicAPI]
    public sealed class ReduceValidator<T1, T2, T3, T4, TReduced> : IValidator<T1, T2, T3, T4>
    {
        public ReduceValidator([NotNull] Func<T1, T2, T3, T4, TReduced> reducer, [NotNull] IValidator<TReduced> validator)
        {
            Reducer = reducer ?? throw new ArgumentNullException(nameof(reducer));
            Validator = validator ?? throw new ArgumentNullException(nameof(validator));
        }

        private Func<T1, T2, T3, T4, TReduced> Reducer { get; }

        private IValidator<TReduced> Validator { get; }

        public IEnumerable<ValidationError> Validate(T1 value1, T2 value2, T3 value3, T4 value4)
        {
            return Validator.Validate(Reducer(value1, value2, value3, value4));
        }
    }
}
