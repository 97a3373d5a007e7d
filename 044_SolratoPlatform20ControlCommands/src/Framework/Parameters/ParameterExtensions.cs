using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// A class containing extension methods for the framework's parameter infrastructure.
    /// </summary>
    public static class ParameterExtensions
    {
        /// <summary>
        /// Returns whether the validation error collection is not empty.
        /// </summary>
        public static bool HasErrors(this IValidator parameter)
        {
            // Validate is run once and its result reused, so a lazy error sequence is not
            // evaluated twice for the reference check.
            var errors = parameter.Validate();
            // The shared NoErrors instance is recognised by reference to skip enumeration; any
            // other sequence is checked with Any.
            return !ReferenceEquals(errors, ValidationErrors.NoErrors) && errors.Any();
        }

        /// <summary>
        /// Replaces the validation on the given parameter with the given validator.
        /// </summary>
        public static IParameter<TType> WithNewValidation<TType>(this IParameter<TType> parameter,
            IValidator validator) =>
            new ChangeValidationParameter<TType>(parameter, validator.AsTypedValidator<TType>());

        /// <summary>
        /// Replaces the validation on the given parameter with the given validator.
        /// </summary>
        public static IParameter<TType> WithNewValidation<TType>(this IParameter<TType> parameter,
            IValidator<TType> validator) =>
            new ChangeValidationParameter<TType>(parameter, validator);

        /// <summary>
        /// Only validates the parameter if the given function's value is true,
        /// otherwise returns errors without errors.
        /// </summary>
        public static IParameter<TType> OnlyValidateWhen<TType>(this IParameter<TType> parameter,
            Func<bool> condition) =>
            new ChangeValidationParameter<TType>(parameter,
                Validators.AsTypedValidator<TType>(Validators.OnlyValidateWhen(parameter, condition)));

        /// <summary>
        /// Transforms the given parameter to a new parameter that has a different type by using the given converter.
        /// </summary>
        public static IParameter<TB> Transform<TA, TB>(this IParameter<TA> parameter,
            Func<TA, TB> convertAToB, Func<TB, TA> convertBToA) =>
            new ParameterTransform<TA, TB>(parameter, new ParameterTransformWithValidation<TB, TA>(
                new DelegateTwoWayConverter<TB, TA>(convertBToA, convertAToB), Validators.NoValidation<TB>()));

        /// <summary>
        /// Wraps the given parameter with a reaction parameter.
        /// </summary>
        public static IParameter<T> WithReaction<T>(this IParameter<T> parameter, Action<T> reaction)
            where T : notnull => new ReactionParameter<T>(parameter, reaction);

        /// <summary>
        /// Wraps the given parameter with a reaction parameter.
        /// </summary>
        public static IParameter<T> WithReaction<T>(this IParameter<T> parameter, Action<T> reaction,
            IEqualityComparer<T> comparer) where T : notnull => new ReactionParameter<T>(parameter, reaction, comparer);
    }
}
