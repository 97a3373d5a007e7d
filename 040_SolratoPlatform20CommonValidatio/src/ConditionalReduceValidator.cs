/*
 * Puts a two-argument validator behind a first argument that is dropped before delegating. The
 * first class uses that argument directly as a bool gate, and the second passes it to a Condition
 * delegate. When the gate is false, the inner validator is not called and the shared NoErrors is
 * returned. Otherwise the second and third arguments go to the inner validator unchanged.
 */
using System.Collections.Generic;
using Solrato.Platform16.Common.Validation;
using System;
using JetBrains.Annotations;

namespace Solrato.Platform20.Common.Validation
{
    [PublicAPI]
    public sealed class ConditionalReduceValidator<T1, T2> : IValidator<bool, T1, T2>
    {
        public ConditionalReduceValidator([NotNull] IValidator<T1, T2> validator)
        {
            Validator = validator ?? throw new ArgumentNullException(nameof(validator));
        }

        private IValidator<T1, T2> Validator { get; }

        public IEnumerable<ValidationError> Validate(bool value1, T1 value2, T2 value3)
        {
            if (!value1)
            {
                return ValidationErrors.NoErrors;
            }

            return Validator.Validate(value2, value3);
        }
    }

    [PublicAPI]
    public sealed class ConditionalReduceValidator<TReducee, T1, T2> : IValidator<TReducee, T1, T2>
    {
        public ConditionalReduceValidator([NotNull] IValidator<T1, T2> validator, [NotNull] Func<TReducee, bool> condition)
        {
            Validator = validator ?? throw new ArgumentNullException(nameof(validator));
            Condition = condition ?? throw new ArgumentNullException(nameof(condition));
        }

        private IValidator<T1, T2> Validator { get; }

        private Func<TReducee, bool> Condition { get; }

        public IEnumerable<ValidationError> Validate(TReducee value1, T1 value2, T2 value3)
        {
            // Condition runs on every call, so it sees each new first argument.
            if (!Condition(value1))
            {
                return ValidationErrors.NoErrors;
            }

            return Validator.Validate(value2, value3);
        }
    }
}
