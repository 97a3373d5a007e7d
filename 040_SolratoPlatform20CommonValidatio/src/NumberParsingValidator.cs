/*
 * Two string validators that test only whether a parser accepts the text; the parsed number is
 * discarded. NumberParsingValidator rejects the empty string with its own message and anything the
 * parser refuses with a format message. OptionalNumberParsingValidator lets null and empty strings
 * pass and applies the same format check to all other text. In both classes, Min and Max appear
 * only in the message text.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform16.Common.Validation;
using System;
using JetBrains.Annotations;

namespace Solrato.Platform20.Common.Validation
{
    [PublicAPI]
    public sealed class NumberParsingValidator<TValue> : IValidator<string>
    {
        public NumberParsingValidator([NotNull] TryParseFunction<TValue> parser, TValue min, TValue max)
        {
            Parser = parser ?? throw new ArgumentNullException(nameof(parser));
            Min = min;
            Max = max;
        }

        private TryParseFunction<TValue> Parser { get; }

        private TValue Min { get; }

        private TValue Max { get; }

        public IEnumerable<ValidationError> Validate(string? from)
        {
            // Only the exact empty string takes this branch; whitespace and null go on to Parser.
            if (from == string.Empty)
            {
                return new ValidationError($"Value must be a number between {Min} and {Max}.").AsEnumerable();
            }
            if (!Parser(from, out _))
            {
                return new ValidationError($"Value is in wrong format. Enter a value between {Min} and {Max}.").AsEnumerable();
            }

            return ValidationErrors.NoErrors;
        }
    }

    [PublicAPI]
    public sealed class OptionalNumberParsingValidator<TValue> : IValidator<string>
    {
        public OptionalNumberParsingValidator([NotNull] TryParseFunction<TValue> parser, TValue min, TValue max)
        {
            Parser = parser ?? throw new ArgumentNullException(nameof(parser));
            Min = min;
            Max = max;
        }

        private TryParseFunction<TValue> Parser { get; }

        private TValue Min { get; }

        private TValue Max { get; }

        public IEnumerable<ValidationError> Validate(string? from)
        {
            // The || short-circuits, so Parser is never called with null or empty input.
            var parsed = string.IsNullOrEmpty(from) || Parser(from, out _);
            if (parsed)
            {
                return ValidationErrors.NoErrors;
            }

            return new ValidationError($"Value is in wrong format. Enter a value between {Min} and {Max}.").AsEnumerable();
        }
    }
}
