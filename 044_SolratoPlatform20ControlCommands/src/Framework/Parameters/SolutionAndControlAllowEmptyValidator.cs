using System.Collections.Generic;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// Validates the solution of a <see cref="SolutionAndControl"/> value, accepting empty names.
    /// </summary>
    public sealed class SolutionAndControlAllowEmptyValidator : IValidator<SolutionAndControl>
    {
        /// <summary>
        /// Returns the single instance.
        /// </summary>
        public static SolutionAndControlAllowEmptyValidator Instance { get; } = new();

        /// <summary>
        /// Same as SolutionAndControlValidator but delegates to the empty-accepting solution check.
        /// </summary>
        SolutionAndControlAllowEmptyValidator()
        {
        }

        /// <inheritdoc/>
        public IEnumerable<ValidationError> Validate(SolutionAndControl value) =>
            SolutionAllowEmptyValidator.Instance.Validate(value.Solution);
    }
}
