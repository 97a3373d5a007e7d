using System.Collections.Generic;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// Validates the solution of a <see cref="SolutionAndControl"/> value.
    /// </summary>
    public sealed class SolutionAndControlValidator : IValidator<SolutionAndControl>
    {
        /// <summary>
        /// Returns the single instance.
        /// </summary>
        public static SolutionAndControlValidator Instance { get; } = new();

        /// <summary>
        /// Only the solution part is checked; the control part is not validated.
        /// </summary>
        SolutionAndControlValidator()
        {
        }

        /// <inheritdoc/>
        public IEnumerable<ValidationError> Validate(SolutionAndControl value) =>
            SolutionValidator.Instance.Validate(value.Solution);
    }
}
