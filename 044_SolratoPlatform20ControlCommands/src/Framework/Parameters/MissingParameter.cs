/*
 * A placeholder parameter that reads as the type's default and ignores writes. It always reports
 * the single validation error it was built with.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    internal sealed class MissingParameter<TType> : IParameter<TType>
    {
        ValidationError ValidationMessage { get; }

        /// <inheritdoc/>
        public ParameterKey Key { get; }

        public MissingParameter(ValidationError validationMessage, ParameterKey<TType> key)
        {
            ValidationMessage = validationMessage;
            Key = key;
        }

        public TType Get() => default!;

        /// <summary>
        /// Writes are dropped, so Get keeps returning default after any Set.
        /// </summary>
        public void Set(TType newValue)
        {
        }

        public IEnumerable<ValidationError> Validate() => ValidationMessage.AsEnumerable();
    }
}
