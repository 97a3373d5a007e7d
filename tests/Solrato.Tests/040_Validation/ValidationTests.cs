/*
 * Exercises the shared validator library through the Validators factory: each test builds a
 * validator, runs Validate on a value and compares the returned messages, in order, with the
 * expected text or with an empty list. The tests cover range and one-sided limit checks, text
 * parsing with required or optional input, null wrappers, aggregation, key-based selection,
 * conditional validation, the no-op validator and the default parameter ranges. The tests share no
 * state. The Messages helper turns any error sequence into a string array so that xUnit can
 * compare whole sequences exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform16.Common.Validation.DefaultRanges;
using Solrato.Platform20.Common.Validation;
using Xunit;

namespace Solrato.Tests.Validation
{
    /// <summary>
    /// The validation rules: ranges and limits, number parsing, null handling, combining and
    /// selecting validators, and the default parameter ranges.
    /// </summary>
    public class ValidationTests
    {
        /// <summary>
        /// Projects the errors onto their message texts, so Assert.Equal compares text and order
        /// rather than ValidationError instances; an empty error sequence gives an empty array.
        /// </summary>
        private static string[] Messages(IEnumerable<ValidationError> errors) => errors.Select(e => e.Message).ToArray();

        [Theory]
        [InlineData(-1, "Value is too low. Enter a value between 0 and 100.")]
        [InlineData(101, "Value is too high. Enter a value between 0 and 100.")]
        [InlineData(0, null)]
        [InlineData(100, null)]
        public void InRange_BoundsAreInclusive(int value, string expected)
        {
            var errors = Validators.InRange(0, 100).Validate(value);

            // A null expected message means the value must pass, so it maps to an empty array;
            // otherwise exactly one message is required. So -1 gives the "too low" text, 101 gives
            // the "too high" text, and both bounds, 0 and 100, pass.
            Assert.Equal(expected == null ? new string[0] : new[] { expected }, Messages(errors));
        }

        [Fact]
        public void InRange_MinAboveMax_Throws()
        {
            // Building the validator itself throws when min is above max, before any value is
            // validated.
            Assert.Throws<ArgumentException>(() => Validators.InRange(5, 4));
        }

        [Theory]
        [InlineData(LimitCheck.GreaterThanOrEqualTo, 4, "Value is too low. Enter a value 5 or higher.")]
        [InlineData(LimitCheck.GreaterThanOrEqualTo, 5, null)]
        [InlineData(LimitCheck.LessThanOrEqualTo, 6, "Value is too high. Enter a value 5 or lower.")]
        [InlineData(LimitCheck.LessThanOrEqualTo, 5, null)]
        public void Limit_ChecksOneSide(LimitCheck check, int value, string expected)
        {
            var errors = Validators.Limit(check, 5).Validate(value);

            Assert.Equal(expected == null ? new string[0] : new[] { expected }, Messages(errors));
        }

        [Theory]
        [InlineData("", "Value must be a number between 1 and 9.")]
        [InlineData("abc", "Value is in wrong format. Enter a value between 1 and 9.")]
        [InlineData("42", null)]
        public void IntegerParsing_ChecksFormatOnly(string text, string expected)
        {
            // Only the text form is checked here. An empty string gets the "must be a number" text
            // and non-numeric text gets the format text, while "42" passes even though it lies
            // outside 1 to 9.
            var errors = Validators.IntegerRangeParsing(1, 9).Validate(text);

            Assert.Equal(expected == null ? new string[0] : new[] { expected }, Messages(errors));
        }

        [Fact]
        public void OptionalParsing_AcceptsEmptyButNotGarbage()
        {
            var validator = Validators.IntegerRangeParsingOptional(1, 9);

            // The optional variant treats empty and null as no input and passes both, but "x"
            // still yields one format error.
            Assert.Empty(validator.Validate(""));
            Assert.Empty(validator.Validate(null));
            Assert.Single(validator.Validate("x"));
        }

        [Fact]
        public void Nullable_ReportsNullOnlyWhenAskedAndPassesValuesOn()
        {
            var inner = Validators.InRange(0, 10);

            // AsNullable reports the given message for null. AllowNull passes null silently, and
            // non-null values still reach the inner range, so 11 fails the 0 to 10 check.
            Assert.Equal(new[] { "Required" }, Messages(inner.AsNullable("Required").Validate(null)));
            Assert.Empty(inner.AllowNull().Validate(null));
            Assert.Single(inner.AllowNull().Validate(11));
        }

        [Fact]
        public void Aggregate_CollectsInOrderAndReturnsSharedNoErrors()
        {
            var validator = Validators.Aggregate(Validators.Limit(LimitCheck.GreaterThanOrEqualTo, 5), Validators.InRange(0, 3));

            // With 4, the first validator fails because 4 is below 5 and the second fails because
            // 4 is above 3; both messages come back in the order the validators were passed.
            Assert.Equal(new[] { "Value is too low. Enter a value 5 or higher.", "Value is too high. Enter a value between 0 and 3." }, Messages(validator.Validate(4)));
            // When nothing fails, the aggregate returns the shared NoErrors instance itself, which
            // Assert.Same checks by reference.
            Assert.Same(ValidationErrors.NoErrors, Validators.Aggregate(Validators.InRange(0, 3)).Validate(2));
        }

        [Fact]
        public void Selector_UsesKeyAndHandlesMissingKey()
        {
            var byKind = new Dictionary<bool, IValidator<int>> { { true, Validators.InRange(0, 1) } };

            // The selector maps 5 to key true, whose 0 to 1 range rejects it. -5 maps to false,
            // which has no entry, so NoValidation passes it and ThrowException raises
            // KeyNotFoundException.
            Assert.Single(Validators.SelectorValidator<int, bool>(v => v > 0, byKind, ValidatorMissingBehavior.NoValidation).Validate(5));
            Assert.Empty(Validators.SelectorValidator<int, bool>(v => v > 0, byKind, ValidatorMissingBehavior.NoValidation).Validate(-5));
            Assert.Throws<KeyNotFoundException>(() => Validators.SelectorValidator<int, bool>(v => v > 0, byKind, ValidatorMissingBehavior.ThrowException).Validate(-5));
        }

        [Fact]
        public void OnlyValidateWhen_FollowsCondition()
        {
            bool active = false;
            // The condition is read on every Validate call rather than when the wrapper is built,
            // so changing the captured local changes the next result.
            var validator = Validators.InRange(0, 1).OnlyValidateWhen(() => active);

            Assert.Empty(validator.Validate(7));
            active = true;
            Assert.Single(validator.Validate(7));
        }

        [Fact]
        public void NoErrorsValidator_IsKeptThroughWrappers()
        {
            // A no-op validator wrapped in a condition or a pre-transform is still recognised as a
            // no-op; a real range validator is not.
            Assert.True(Validators.NoValidation<int>().OnlyValidateWhen(() => true).IsNoErrorsValidator());
            Assert.True(Validators.NoValidation<int>().PreTransform<string, int>(int.Parse).IsNoErrorsValidator());
            Assert.False(Validators.InRange(0, 1).IsNoErrorsValidator());
        }

        [Fact]
        public void DefaultRanges_HoldTheSharedBounds()
        {
            // A range formats as its min and max in brackets; the dilution default is 1 to 1000000
            // and the stabilization default is 0 to 100.
            Assert.Equal("[1, 1000000]", ParameterRanges.DefaultDilutionRange.ToString());
            Assert.Equal(0, ParameterRanges.DefaultStabilizationPeriodRange.Min);
            Assert.Equal(100, ParameterRanges.DefaultStabilizationPeriodRange.Max);
            Assert.Throws<ArgumentException>(() => new Range<int>(2, 1));
        }
    }
}
