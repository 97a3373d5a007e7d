/*
 * Combines several validators into one by running all of them on each call and merging their
 * errors through AggregateErrorsEfficiently. The generic class passes the same value to every
 * inner validator, and the non-generic class passes none. Both copy the validator sequence at
 * construction, and the merge returns the shared NoErrors instance when nothing failed, so an
 * aggregate nested inside another aggregate is skipped by reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Solrato.Platform20.Common.Validation
{
    /// <summary>
    /// Runs multiple validators in series. Returns the aggregated errors.
    /// </summary>
    [PublicAPI]
    public sealed class AggregateValidator<TValue> : IValidator<TValue>
    {
        public AggregateValidator([NotNull] IEnumerable<IValidator<TValue>> validators)
        {
            List<IValidator<TValue>>? validatorList = validators?.ToList();
            Validators = validatorList ?? throw new ArgumentNullException(nameof(validators));
        }

        private List<IValidator<TValue>> Validators { get; }

        public IEnumerable<ValidationError> Validate(TValue value)
        {
            // All inner validators run during this call, not when the result is enumerated,
            // because the merge builds its list eagerly.
            return Validators.AggregateErrorsEfficiently(validator => validator.Validate(value));
        }
    }

    /// <summary>
    /// Runs multiple validators in series. Returns the aggregated errors.
    /// </summary>
    [PublicAPI]
    public sealed class AggregateValidator : IValidator
    {
        public AggregateValidator([NotNull] IEnumerable<IValidator> validators)
        {
            List<IValidator>? validatorList = validators?.ToList();
            Validators = validatorList ?? throw new ArgumentNullException(nameof(validators));
        }

        private List<IValidator> Validators { get; }

        public IEnumerable<ValidationError> Validate()
        {
            return Validators.AggregateErrorsEfficiently(validator => validator.Validate());
        }
    }
}
