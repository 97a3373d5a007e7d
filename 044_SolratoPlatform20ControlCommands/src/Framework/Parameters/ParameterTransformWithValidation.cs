/*
 * Immutable pairing of a two-way converter with a validator for the TFrom side; both are required,
 * and null throws ArgumentNullException.
 */
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters;
using System;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    public sealed class ParameterTransformWithValidation<TFrom, TTo>
    {
        public ParameterTransformWithValidation(ITwoWayConverter<TFrom, TTo> converter, IValidator<TFrom> validator)
        {
            Converter = converter ?? throw new ArgumentNullException(nameof(converter));
            Validator = validator ?? throw new ArgumentNullException(nameof(validator));
        }

        public ITwoWayConverter<TFrom, TTo> Converter { get; }
        public IValidator<TFrom> Validator { get; }
    }
}
