/*
 * Tests of three variable-editor parts: name checks in the dialog for adding a user-defined
 * variable, parsing of numeric text against a range, and the control-type mapping kept per run and
 * solution. The dialog constructor and InitializeControlMapping are not public, so the tests reach
 * them through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.VariableEditor.Models;
using Solrato.Platform20.Evaluation.VariableEditor.ViewModels;
using Xunit;

namespace Solrato.Tests.VariableEditor
{
    public class UserDefinedVariableNameTests
    {
        /// <summary>
        /// The constructor is non-public, hence Activator with NonPublic binding; the dialog gets
        /// one inject option, "Analyte 1", whose used names are the arguments.
        /// </summary>
        private static AddUserDefinedDialogViewModel CreateDialog(params string[] usedNames)
        {
            var options = new List<UserDefinedVariableInjectOption> { new UserDefinedVariableInjectOption("Analyte 1", null, usedNames.ToList()) };
            return (AddUserDefinedDialogViewModel)Activator.CreateInstance(typeof(AddUserDefinedDialogViewModel),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { options }, null);
        }

        /// <summary>
        /// For every case the OK command must be enabled exactly when HasErrors is false, so the
        /// two asserts check that one follows the other.
        /// </summary>
        [Theory]
        [InlineData("   ", true)]          // empty after trimming
        [InlineData("temp ", true)]        // already used on the inject, compared trimmed and case-insensitively
        [InlineData("concentration", true)] // predefined variable name
        [InlineData("Buffer pH", false)]
        public void NameIsValidatedAndOkFollowsErrors(string name, bool expectError)
        {
            var dialog = CreateDialog("Temp");
            dialog.VariableName = name;

            Assert.Equal(expectError, dialog.HasErrors);
            Assert.Equal(!expectError, dialog.OkCommand.CanExecute(null));
        }
    }

    public class RangeValueParserTests
    {
        /// <summary>
        /// Range 1 to 999999: "5" parses, an empty text succeeds with a null value, "0" and
        /// "1000000" fall outside, "abc" is not a number.
        /// </summary>
        [Theory]
        [InlineData("5", true, 5f)]
        [InlineData("", true, null)]
        [InlineData("0", false, null)]
        [InlineData("1000000", false, null)]
        [InlineData("abc", false, null)]
        public void ParsesOnlyNumbersInsideRange(string text, bool expectSuccess, float? expected)
        {
            // Left null if neither callback runs, which fails every case because each expects true
            // or false.
            bool? succeeded = null;
            float? value = null;
            new RangeValueParser(1, 999999).Parse(text, v => { succeeded = true; value = v; }, msg => succeeded = false);

            Assert.Equal(expectSuccess, succeeded);
            Assert.Equal(expected, value);
        }
    }

    public class ControlTypeModelTests
    {
        [Fact]
        public void SetControlStoresPerRunAndSolutionAndReportsChange()
        {
            var model = new ControlTypeModel(Enumerable.Empty<EditableCurveDataModel>(), null, null);
            var run = Guid.NewGuid();

            // SetControl returns whether anything changed: setting None on a run with no mapping
            // reports false.
            Assert.False(model.SetControl(run, "Buffer", ControlDataModelType.None));
            // Null and "" act as the same solution key: the control set here is read back with "",
            // and setting it again with "" reports no change.
            Assert.True(model.SetControl(run, null, ControlDataModelType.PositiveControl));

            Assert.True(model.Dirty);
            Assert.Equal(ControlDataModelType.PositiveControl, model.ControlForSolution(run, ""));
            // A run with no mapping answers None.
            Assert.Equal(ControlDataModelType.None, model.ControlForSolution(Guid.NewGuid(), ""));
            Assert.False(model.SetControl(run, "", ControlDataModelType.PositiveControl));
        }

        [Fact]
        public void ALaterUnlockedInjectionOfTheSolutionKeepsItsGxPLockedControl()
        {
            // The feature passed in reports itself locked.
            var model = new ControlTypeModel(Enumerable.Empty<EditableCurveDataModel>(), new Locked(), null);
            var run = Guid.NewGuid();
            var initialize = typeof(ControlTypeModel).GetMethod("InitializeControlMapping", BindingFlags.Instance | BindingFlags.NonPublic);

            // The last argument is true in the first call and false in the second; the test
            // expects the first, locked mapping to stay in place.
            initialize.Invoke(model, new object[] { run, "Buffer", ControlDataModelType.PositiveControl, true });
            initialize.Invoke(model, new object[] { run, "Buffer", ControlDataModelType.NegativeControl, false });

            Assert.True(model.IsGxPLocked(run, "Buffer"));
            Assert.Equal(ControlDataModelType.PositiveControl, model.ControlForSolution(run, "Buffer"));
        }

        /// <summary>
        /// Lock feature that reports locked in all three properties.
        /// </summary>
        private sealed class Locked : IGxPFeature
        {
            public GxPLockState LockState => GxPLockState.Locked;
            public bool IsLockable => true;
            public bool IsLocked => true;
        }
    }
}
