/*
 * Reduces validation errors to the sorted, distinct messages from the categories chosen at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.MethodBuilderModel.VariableTable.Gui
{
    public class ValidationErrorProcessor
    {
        private HashSet<string> ErrorsToConsider { get; }

        public ValidationErrorProcessor(IEnumerable<string> categoriesToConsider)
        {
            // Duplicate categories collapse, and a null sequence throws ArgumentNullException.
            // Category matching is case-sensitive.
            var errorsToConsider = categoriesToConsider?.ToHashSet();
            if (errorsToConsider == null)
            {
                throw new ArgumentNullException(nameof(categoriesToConsider));
            }

            ErrorsToConsider = errorsToConsider;
        }

        /// <summary>
        /// Example: with categories {"A"}, the errors (A, "x"), (B, "y") and (A, "x") yield only
        /// "x". The result is lazy, so errors is enumerated again when it is read.
        /// </summary>
        public IEnumerable<string> ProcessErrors(IEnumerable<ValidationError> errors)
        {
            if (!errors.Any())
            {
                return Enumerable.Empty<string>();
            }

            var errorStep1 = errors
                .Where(err => ErrorsToConsider.Contains(err.Category))
                .Select(err => err.Message)
                .Distinct();

            return errorStep1.OrderBy(e => e);
        }
    }
}
