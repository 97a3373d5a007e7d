/*
 * Validators that ignore their inputs and return the error list fixed at construction, in forms
 * for zero to three inputs. Each constructor copies the given errors into a list, so a lazy source
 * is enumerated once and later changes to it are not seen. Each class has a NoErrors instance
 * built from the shared empty sequence. The non-generic class adds Create factories for the zero-,
 * one- and two-input forms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Solrato.Platform20.Common.Validation
{
    [PublicAPI]
    public sealed class ConstantValidator : IValidator
    {
        public ConstantValidator([NotNull] IEnumerable<ValidationError> errors)
        {
            // When errors is null, the ?. yields null and the ?? throws an ArgumentNullException
            // naming the parameter; otherwise ToList takes the snapshot.
            List<ValidationError>? errorList = errors?.ToList();
            Errors = errorList ?? throw new ArgumentNullException(nameof(errors));
        }

        /// <summary>
        /// The constructor turns the shared empty sequence into a new empty list, so Validate here
        /// returns an empty list that is not the NoErrors reference; aggregation then enumerates it
        /// and adds nothing.
        /// </summary>
        public static ConstantValidator NoErrors { get; } =
            new ConstantValidator(ValidationErrors.NoErrors);

        private IEnumerable<ValidationError> Errors { get; }

        public IEnumerable<ValidationError> Validate()
        {
            // The same list instance comes back on every call.
            return Errors;
        }

        public static ConstantValidator Create(IEnumerable<ValidationError> errors)
        {
            return new ConstantValidator(errors);
        }

        /// <summary>
        /// Only the zero-, one- and two-input forms have a Create factory; the three-input form is
        /// built with new.
        /// </summary>
        public static ConstantValidator<T> Create<T>(IEnumerable<ValidationError> errors)
        {
            return new ConstantValidator<T>(errors);
        }

        public static ConstantValidator<T1, T2> Create<T1, T2>(IEnumerable<ValidationError> errors)
        {
            return new ConstantValidator<T1, T2>(errors);
        }
    }

    [PublicAPI]
    public sealed class ConstantValidator<TType> : IValidator<TType>
    {
        public ConstantValidator([NotNull] IEnumerable<ValidationError> errors)
        {
            List<ValidationError>? errorList = errors?.ToList();
            Errors = errorList ?? throw new ArgumentNullException(nameof(errors));
        }

        public static ConstantValidator<TType> NoErrors { get; } =
            new ConstantValidator<TType>(ValidationErrors.NoErrors);

        /// <summary>
        /// Unlike the untyped class, the typed forms expose their fixed errors as a public
        /// property.
        /// </summary>
        public IEnumerable<ValidationError> Errors { get; }

        public IEnumerable<ValidationError> Validate(TType value)
        {
            return Errors;
        }
    }

    [PublicAPI]
    public sealed class ConstantValidator<TType1, TType2> : IValidator<TType1, TType2>
    {
        public ConstantValidator([NotNull] IEnumerable<ValidationError> errors)
        {
            List<ValidationError>? errorList = errors?.ToList();
            Errors = errorList ?? throw new ArgumentNullException(nameof(errors));
        }

        public static ConstantValidator<TType1, TType2> NoErrors { get; } =
            new ConstantValidator<TType1, TType2>(ValidationErrors.NoErrors);

        public IEnumerable<ValidationError> Errors { get; }

        public IEnumerable<ValidationError> Validate(TType1 value1, TType2 value2)
        {
            return Errors;
        }
    }

    [PublicAPI]
    public sealed class ConstantValidator<TType1, TType2, TType3> : IValidator<TType1, TType2, TType3>
    {
        public ConstantValidator([NotNull] IEnumerable<ValidationError> errors)
        {
            List<ValidationError>? errorList = errors?.ToList();
            Errors = errorList ?? throw new ArgumentNullException(nameof(errors));
        }

        public static ConstantValidator<TType1, TType2, TType3> NoErrors { get; } =
            new ConstantValidator<TType1, TType2, TType3>(ValidationErrors.NoErrors);

        public IEnumerable<ValidationError> Errors { get; }

        public IEnumerable<ValidationError> Validate(TType1 value1, TType2 value2, TType3 value3)
        {
            return Errors;
        }
    }
}
