/*
 * Lets an untyped validator be used where a typed one is expected; the value passed to Validate is
 * ignored, and the wrapped validator runs with no input.
 */
using System.Collections.Generic;
using Solrato.Platform16.Common.Validation;
using System;
using JetBrains.Annotations;

namespace Solrato.Platform20.Common.Validation
{
    [PublicAPI]
    public sealed class TypedValidatorWrapper<TType> : IValidator<TType>
    {
        private readonly IValidator _validator;

        public TypedValidatorWrapper([NotNull] IValidator validator)
        {
            _validator = validator ?? throw new ArgumentNullException(nameof(validator));
        }

        public IEnumerable<ValidationError> Validate(TType value)
        {
            return _validator.Validate();
        }
    }
}
