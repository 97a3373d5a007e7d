/*
 * A single shared validator that rejects an inject position only when it equals
 * InjectPosition.NoViablePosition, giving one message. Every other value passes.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    internal sealed class InjectPositionValidator : IValidator<InjectPosition>
    {
        public static InjectPositionValidator Instance { get; } = new();

        /// <summary>
        /// The private constructor makes Instance the only instance.
        /// </summary>
        InjectPositionValidator()
        {
        }

        public IEnumerable<ValidationError> Validate(InjectPosition value) =>
            value != InjectPosition.NoViablePosition
                ? ValidationErrors.NoErrors
                : ValidationErrors.ErrorsFromMessages("No viable position found");
    }
}
