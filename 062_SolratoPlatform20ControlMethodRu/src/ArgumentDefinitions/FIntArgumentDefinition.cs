/*
 * Defines an optional integer argument. It reuses the INT range parsing and checks of its base,
 * but an empty or whitespace-only value is accepted as "no argument", and error texts say so by
 * extending the base suffix. The internal constructor passes a null parser, so no range is parsed
 * there.
 */
using System.Globalization;

using Solrato.Platform20.Control.MethodRun.InternalExceptions;

namespace Solrato.Platform20.Control.MethodRun.ArgumentDefinitions
{
    internal class FIntArgumentDefinition : IntArgumentDefinition
    {
        public override bool IsEmptyArgumentSupported => true;

        internal FIntArgumentDefinition() : base(ArgumentTypeIds.FInt, null, null)
        {
        }

        public FIntArgumentDefinition(StringParser parser) : base(ArgumentTypeIds.FInt, parser, "FINT")
        {
        }

        protected override string GetExpectingValueDescriptionSuffix()
        {
            // For FINT 1 10 this yields ", expecting an integer range: 1 - 10, or no argument at
            // all".
            return $"{base.GetExpectingValueDescriptionSuffix()}, or no argument at all";
        }

        internal override bool IsSyntaxOk(string valueString, PrerunContext context, ref string errorMessage)
        {
            // Whitespace-only input counts as absent too, so "  " passes before any parse is
            // tried.
            if (string.IsNullOrWhiteSpace(valueString))
            {
                return true;
            }
            if (!int.TryParse(valueString, out int value))
            {
                errorMessage = $"Invalid value{GetExpectingValueDescriptionSuffix()}";

                return false;
            }
            // Bounds are inclusive: for FINT 1 10, both 1 and 10 pass and 11 fails.
            if (value < MinValue || value > MaxValue)
            {
                errorMessage = $"Out of range{GetExpectingValueDescriptionSuffix()}";

                return false;
            }
            return true;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "FINT {0} {1}", MinValue, MaxValue);
        }
    }
}
