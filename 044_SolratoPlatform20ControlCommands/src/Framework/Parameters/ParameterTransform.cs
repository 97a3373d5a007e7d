/*
 * Factory helpers for ParameterTransformWithValidation: an identity transform with no validation,
 * a pairing of a given converter and validator, and PreTransform. PreTransform puts an extra
 * converter in front of an existing transform, so the input type changes while the original
 * validator still sees values of its own type.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    using static Solrato.Platform20.Common.Validation.Validators;
    using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters;

    public static class ParameterTransform
    {
        public static ParameterTransformWithValidation<T, T> Identity<T>()
        {
            return new (
                IdentityConverter<T>.Instance,
                NoValidation<T>());
        }

        public static ParameterTransformWithValidation<TFrom, TTo> WithValidation<TFrom, TTo>(
            ITwoWayConverter<TFrom, TTo> converter,
            Platform20.Common.Validation.IValidator<TFrom> validator)
        {
            return new (converter, validator);
        }

        public static ParameterTransformWithValidation<TFromFirst, TTo> PreTransform<TFromFirst, TFromSecond, TTo>(
            this ParameterTransformWithValidation<TFromSecond, TTo> transform,
            ITwoWayConverter<TFromFirst, TFromSecond> converter)
        {
            // The new converter runs first in the chain; the validator is adapted so that a
            // TFromFirst value is converted to TFromSecond before the original TFromSecond
            // validator checks it.
            return new (
                TwoWayConverter.Chain(converter, transform.Converter),
                transform.Validator.PreTransform<TFromFirst, TFromSecond>(converter.Convert));
        }
    }
}
