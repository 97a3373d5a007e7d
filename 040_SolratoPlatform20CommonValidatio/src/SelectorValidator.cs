/*
 * Sends each validation to one validator chosen by a key looked up in a dictionary. The
 * single-input form derives the key from the value with a Selector delegate and handles a missing
 * key according to a ValidatorMissingBehavior setting. The three- and four-input forms take the
 * key as their first argument, pass only the remaining arguments to the chosen validator, and
 * treat a missing key as no errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Solrato.Platform20.Common.Validation
{
    [PublicAPI]
    public sealed class SelectorValidator<TType, TSelectionData> : IValidator<TType>
    {
        public SelectorValidator(
            [NotNull] Func<TType, TSelectionData> selector,
            [NotNull] IDictionary<TSelectionData, IValidator<TType>> validators,
            ValidatorMissingBehavior whenMissingBehavior)
        {
            Selector = selector ?? throw new ArgumentNullException(nameof(selector));
            
            // ToDictionary copies the entries using the key type's default equality comparer, so a
            // custom comparer on the passed dictionary is not carried over.
            Dictionary<TSelectionData, IValidator<TType>>? validatorsBySelection = validators?.ToDictionary(s => s.Key, s => s.Value);
            Validators = validatorsBySelection ?? throw new ArgumentNullException(nameof(validators));

            WhenMissingBehavior = whenMissingBehavior;
        }

        private Func<TType, TSelectionData> Selector { get; }

        private ValidatorMissingBehavior WhenMissingBehavior { get; }

        private IDictionary<TSelectionData, IValidator<TType>> Validators { get; }

        public IEnumerable<ValidationError> Validate(TType value)
        {
            // The selector runs on every call; a null key makes the copied Dictionary's
            // TryGetValue throw.
            TSelectionData selection = Selector(value);
            if (Validators.TryGetValue(selection, out IValidator<TType>? validator))
            {
                return validator.Validate(value);
            }

            // NoValidation and PassAndInformListener tolerate a missing key, Fail reports it; undefined
            // values and ThrowException throw.
            switch (WhenMissingBehavior)
            {
                case ValidatorMissingBehavior.NoValidation:
                case ValidatorMissingBehavior.PassAndInformListener:
                    return ValidationErrors.NoErrors;

                case ValidatorMissingBehavior.Fail:
                    // Invariant formatting keeps the key's text in the message independent of the
                    // current culture.
                    return new ValidationError(FormattableString.Invariant($"No validation is defined for {selection}.")).AsEnumerable();

                default:
                    throw new KeyNotFoundException(FormattableString.Invariant($"The validation selector did not find the key {selection}."));
            }
        }
    }

    [PublicAPI]
    public sealed class SelectorValidator<TSelect, T1, T2> : IValidator<TSelect, T1, T2>
    {
        public SelectorValidator(Dictionary<TSelect, IValidator<T1, T2>> validators)
        {
            // The dictionary is stored by reference, not copied, so entries its owner adds or
            // removes later change which validators run, and its own comparer is used.
            Validators = validators ?? throw new ArgumentNullException(nameof(validators));
        }

        private Dictionary<TSelect, IValidator<T1, T2>> Validators { get; }

        public IEnumerable<ValidationError> Validate(TSelect value1, T1 value2, T2 value3)
        {
            // Don't crash, as the validators are configurable, and there might be a value that makes sense without a validator.
            if (!Validators.TryGetValue(value1, out var validator))
            {
                return ValidationErrors.NoErrors;
            }

            // The key is used only for the lookup; the chosen validator receives only the second
            // and third arguments.
            return validator.Validate(value2, value3);
        }
    }

    [PublicAPI]
    public sealed class SelectorValidator<TSelect, T1, T2, T3> : IValidator<TSelect, T1, T2, T3>
    {
        public SelectorValidator(Dictionary<TSelect, IValidator<T1, T2, T3>> validators)
        {
            // As in the three-input form, the caller's dictionary is used directly.
            Validators = validators ?? throw new ArgumentNullException(nameof(validators));
        }

        private Dictionary<TSelect, IValidator<T1, T2, T3>> Validators { get; }

        public IEnumerable<ValidationError> Validate(TSelect value1, T1 value2, T2 value3, T3 value4)
        {
            // Don't crash, as the validators are configurable, and there might be a value that makes sense without a validator.
            if (!Validators.TryGetValue(value1, out var validator))
            {
                return ValidationErrors.NoErrors;
            }

            // The chosen validator receives only the last three arguments.
            return validator.Validate(value2, value3, value4);
        }
    }
}
