/*
 * Wraps an IParameter<TFrom> so that it reads and writes as TTo, converting in both directions
 * with the transform's converter. A value written through Set is first checked by the transform's
 * validator in the TTo domain. If it fails, the underlying parameter is left unchanged, and
 * Validate reports those errors until a later Set passes.
 */
using Solrato.Platform20.Common.Validation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    public sealed class ParameterTransform<TFrom, TTo> : IParameter<TTo>
    {
        public ParameterTransform(IParameter<TFrom> parameter, ParameterTransformWithValidation<TTo, TFrom> transform)
        {
            Parameter = parameter ?? throw new ArgumentNullException(nameof(parameter));
            Transform = transform ?? throw new ArgumentNullException(nameof(transform));

            // Initial errors are computed from the current converted value, unless the validator
            // is the no-errors one, in which case Get is not called at all.
            TransformErrors = Validators.IsNoErrorsValidator(Transform.Validator)
                ? ValidationErrors.NoErrors
                : new List<ValidationError>(Transform.Validator.Validate(Get()));

            // Same key as the wrapped parameter, with the value type swapped to TTo.
            Key = parameter.Key.WithDifferentType(typeof(TTo));
        }

        private IParameter<TFrom> Parameter { get; }
        private ParameterTransformWithValidation<TTo, TFrom> Transform { get; }
        private IEnumerable<ValidationError> TransformErrors { get; set; }

        public ParameterKey Key { get; }
        public IEnumerable<ValidationError> Validate()
        {
            // Transform errors take precedence; the wrapped parameter is validated only when there
            // are none.
            return TransformErrors.Any() ? TransformErrors : Parameter.Validate();
        }

        public TTo Get()
        {
            return Transform.Converter.Convert(Parameter.Get());
        }
        
        public void Set(TTo newValue)
        {
            // The stored errors are replaced on every Set, so a valid value clears earlier
            // failures.
            TransformErrors = Transform.Validator.Validate(newValue);

            if (!TransformErrors.Any())
            {
                Parameter.Set(Transform.Converter.Convert(newValue));
            }
        }
    }
}
