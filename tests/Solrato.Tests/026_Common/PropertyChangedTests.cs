/*
 * Checks the view model base classes on two minimal subclasses. Model raises PropertyChanged
 * through SetAndRaise with a member expression, through a backing PropertyChangeProperty, and
 * through an explicit RaisePropertyChanged. The tests expect a notification only when a value
 * changes, and no callback once a subscription handle is stopped. Limits feeds a double validation
 * result into ValidationBase, which keeps the errors per property and raises ErrorsChanged.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.PropertyChangedSupport.ExtensionsForTestAccess;
using Solrato.Platform20.Common.Validation;
using Xunit;

namespace Solrato.Tests.Common
{
    /// <summary>
    /// The view model base: change notifications named from member expressions, backing
    /// properties, subscriptions with a handle, and the per-property errors of ValidationBase.
    /// </summary>
    public class PropertyChangedTests
    {
        private sealed class Model : PropertyChangedNotifier
        {
            private string _name;
            private readonly PropertyChangeProperty<int> _count;

            public Model()
            {
                // The backing property starts at 0 and carries the name it raises under, so Count
                // needs no raise call of its own.
                _count = CreateProperty(0, nameof(Count));
            }

            public string Name
            {
                get => _name;
                // SetAndRaise writes the field and takes the property name from the expression.
                set => SetAndRaise(value, () => Name, ref _name);
            }

            public int Count
            {
                get => _count.Value;
                set => _count.Value = value;
            }

            /// <summary>
            /// Raises Name unconditionally, even when the value has not changed.
            /// </summary>
            public void RaiseName() => RaisePropertyChanged(() => Name);
        }

        private sealed class Limits : ValidationBase
        {
            public string Flow { get; private set; }

            public bool SetFlow(string text)
            {
                Flow = text;
                // The text is stored before validation, so an invalid value stays visible while
                // its error is reported. The range runs from 1 to 100, and the test expects a true
                // result only for a valid value.
                return HandleDoubleValidation(() => Flow, new ValidationDouble(1, 100).Validate(text));
            }
        }

        [Fact]
        public void SetAndRaiseAndBackingProperty_RaiseOnlyOnChange()
        {
            var model = new Model();
            var raised = new List<string>();
            model.PropertyChanged += (s, e) => { Assert.Same(model, s); raised.Add(e.PropertyName); };

            // Worked trace: the repeated "a" and the repeated 3 raise nothing, and RaiseName
            // raises again, giving Name, Count, Name with the model as sender each time.
            model.Name = "a";
            model.Name = "a";
            model.Count = 3;
            model.Count = 3;
            model.RaiseName();

            Assert.Equal(new[] { "Name", "Count", "Name" }, raised);
            Assert.Equal(3, model.Count);
        }

        [Fact]
        public void OnPropertyChanged_RunsActionForThatPropertyUntilStopped()
        {
            var model = new Model();
            var calls = 0;
            var handle = model.OnPropertyChangedForTest(() => model.Name, () => calls++);

            // Only the Name change before StopListening runs the action. The Count change concerns
            // another property, and the later Name change comes after the handle is stopped.
            model.Name = "x";
            model.Count = 1;
            handle.StopListening();
            model.Name = "y";

            Assert.Equal(1, calls);
        }

        [Fact]
        public void ValidationBase_KeepsOneMessagePerPropertyAndClearsWhenValid()
        {
            var previous = Thread.CurrentThread.CurrentCulture;
            // The invariant culture makes parsing of "500", "abc" and "50" independent of the
            // machine's decimal separator. The finally block restores the thread's culture so
            // later tests on the same thread are unaffected.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var limits = new Limits();
                var changed = new List<string>();
                limits.ErrorsChanged += (s, e) => changed.Add(e.PropertyName);

                // "500" is out of range, and "abc" is not a number but still leaves a single
                // message for Flow. "50" clears it. Each of the three calls raises ErrorsChanged
                // for Flow.
                Assert.False(limits.SetFlow("500"));
                Assert.False(limits.SetFlow("abc"));
                Assert.True(limits.HasErrors);
                Assert.Single(limits.GetErrors("Flow").Cast<string>());

                Assert.True(limits.SetFlow("50"));
                Assert.False(limits.HasErrors);
                Assert.Equal(new[] { "Flow", "Flow", "Flow" }, changed);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = previous;
            }
        }

        [Fact]
        public void UnhandledProblemType_ThrowsWithResourceMessage()
        {
            // The int message builder has no text for this problem type, so it throws, and the
            // exception carries the resource message.
            var ex = Assert.Throws<System.ArgumentOutOfRangeException>(() =>
                ValidationBase.CreateIntValidationErrorMessage(NumberValidationProblemType.ValueTooLowOnlyLowValueCheck, 1, 2));

            Assert.Contains("This problem type is not handled.", ex.Message);
        }

        [Theory]
        [InlineData(VolumeValidationProblemType.AbaTooLargeVolume, "total volume")]
        [InlineData(VolumeValidationProblemType.MixTooSmallVolume, "mix volume")]
        [InlineData(VolumeValidationProblemType.TooLargeVolume, "injection volume")]
        public void VolumeMessages_CoverTheProblemNamesCallersUse(VolumeValidationProblemType problem, string expected)
        {
            // Each problem type's message names the volume concerned. IsInvalid is true for any
            // problem and false only for None.
            var message = ValidationBase.CreateVolumeValidationErrorMessage(new VolumeValidationResult(10, problem, 20, 30));

            Assert.Contains(expected, message);
            Assert.True(new VolumeValidationResult(10, problem, 20, 30).IsInvalid);
            Assert.False(new VolumeValidationResult(10, VolumeValidationProblemType.None, 20, 30).IsInvalid);
        }
    }
}
