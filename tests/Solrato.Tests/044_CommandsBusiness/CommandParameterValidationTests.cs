/*
 * Rebuilds the command parameter checks the way command definitions combine them and checks the
 * resulting messages. Entered text first passes a parsing validator and only then is converted and
 * range-checked. Flow rate and contact time are checked as a pair through the injection volume
 * they give. A range can be chosen per command setting through a selector keyed on part of the
 * input, with a configurable result when no range exists for the key. A final class checks
 * GroupMap membership after a member is removed.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.CrossValidators;
using Xunit;

namespace Solrato.Tests.CommandsBusiness
{
    /// <summary>
    /// Command parameter validation as the command definitions build it: entered text checked and
    /// converted by a parameter transform, flow rate and contact time checked together against the
    /// injection volume, and the range selected per command setting.
    /// </summary>
    public class CommandParameterValidationTests
    {
        private static string[] Messages(IEnumerable<ValidationError> errors) => errors.Select(e => e.Message).ToArray();

        [Theory]
        [InlineData("30", null)]
        [InlineData("5", "Value is too low. Enter a value between 10 and 100.")]
        [InlineData("101", "Value is too high. Enter a value between 10 and 100.")]
        [InlineData("ten", "Value is in wrong format. Enter a value between 10 and 100.")]
        [InlineData("", "Value must be a number between 10 and 100.")]
        public void FlowRate_TextMustParse_ThenValueMustBeInRange(string text, string expected)
        {
            // As PerCycle(id, source, range) joins them: the text check guards the conversion, the
            // range check runs on the converted value.
            var range = new ParameterRange(10, 100);
            // The transform pairs an invariant-culture string-to-integer converter with a
            // validator that checks only the text, using the same 10 to 100 bounds in its
            // messages.
            var transform = ParameterTransform.WithValidation(StringIntegerConverter.Invariant, MbValidators.IntegerRangeParsing(range));

            var messages = Messages(transform.Validator.Validate(text));
            // Conversion runs only after the text check has passed. For example, "5" passes the
            // text check, converts to 5 and then fails the range check with the "too low" text.
            if (messages.Length == 0)
                messages = Messages(MbValidators.InRangeInteger(range).Validate(transform.Converter.Convert(text)));

            Assert.Equal(expected == null ? new string[0] : new[] { expected }, messages);
        }

        [Theory]
        [InlineData(60, 60, null)]
        [InlineData(10, 60, "too low. Current volume: 10, it must be in the range 50 - 100")]
        [InlineData(120, 60, "too high. Current volume: 120, it must be in the range 50 - 100")]
        public void FlowRateAndContactTime_MustGiveAnInjectionVolumeInRange(int flowRate, int contactTime, string expectedEnd)
        {
            // The range applies to the volume given by the two values, not to either value alone.
            // With a contact time of 60, the reported volume equals the flow rate in each case: 10
            // is below 50, 120 is above 100, and 60 passes.
            var messages = Messages(FlowRateAndContactTimeValidator.FromRange(new ParameterRange(50, 100)).Validate(flowRate, contactTime));

            if (expectedEnd == null)
                Assert.Empty(messages);
            else
                Assert.EndsWith(expectedEnd, Assert.Single(messages));
        }

        [Theory]
        [InlineData(true, 20, null)]
        [InlineData(false, 20, "Value is too low. Enter a value between 50 and 100.")]
        public void RangeIsSelectedByTheCommandSetting(bool highViscosity, int flowRate, string expected)
        {
            // As the regeneration command does: a separate flow-rate range for high viscosity.
            var validator = Validators.SelectorValidatorWithTransform<(bool, int), bool, int>(
                d => d.Item1, d => d.Item2,
                new Dictionary<bool, IValidator<int>>
                {
                    { true, MbValidators.InRangeInteger(new ParameterRange(10, 30)) },
                    { false, MbValidators.InRangeInteger(new ParameterRange(50, 100)) }
                },
                ValidatorMissingBehavior.Fail);

            Assert.Equal(expected == null ? new string[0] : new[] { expected }, Messages(validator.Validate((highViscosity, flowRate))));
        }

        [Theory]
        [InlineData(ValidatorMissingBehavior.Fail, 1)]
        [InlineData(ValidatorMissingBehavior.PassAndInformListener, 0)]
        public void SettingWithoutRange_FailsOrPassesAsConfigured(ValidatorMissingBehavior behavior, int expectedErrors)
        {
            // The dual command passes a data collection rate with no dissociation range (e.g. 5 Hz).
            var validator = Validators.SelectorValidatorWithTransform<int, int, int>(
                rate => rate, rate => rate,
                new Dictionary<int, IValidator<int>> { { 10, Validators.InRange(0, 100) } },
                behavior);

            Assert.Equal(expectedErrors, validator.Validate(5).Count());
        }

        [Theory]
        [InlineData(LimitCheck.Equal, 0, true)]
        [InlineData(LimitCheck.Equal, 1, false)]
        [InlineData(LimitCheck.OrMoreExclusive, 1, true)]
        [InlineData(LimitCheck.OrMoreExclusive, 0, false)]
        public void Limits_UsedByImmobilizationAndAnalyteCommands(LimitCheck check, int value, bool accepted)
        {
            // Equal accepts only the limit itself, so 0 passes and 1 fails. OrMoreExclusive
            // accepts values above the limit, so 1 passes and 0 fails.
            Assert.Equal(accepted, !Validators.Limit(check, 0).Validate(value).Any());
        }
    }

    public class GroupMapTests
    {
        [Fact]
        public void RemovedMember_IsGroupedOnlyWithItself()
        {
            var map = new GroupMap<string>();
            map.AddGroup(new[] { "flow rate", "contact time" });

            // After removal, the removed member is grouped only with itself, and the remaining
            // member is left alone in its group.
            map.Remove("flow rate");

            Assert.Equal(new[] { "flow rate" }, map.GetAllGroupedWith("flow rate"));
            Assert.Equal(new[] { "contact time" }, map.GetAllGroupedWith("contact time"));
        }
    }
}
