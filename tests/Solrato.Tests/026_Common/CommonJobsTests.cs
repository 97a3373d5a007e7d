/*
 * Exercises small utilities of the common library, each test building one object directly from
 * fixed inputs and checking its results, with no state shared between tests. The only helper is
 * Listener, which records in order each value an option selection reports. A test can then check
 * exactly which changes produced a notification and how many.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Concurrency;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.Despiker;
using Solrato.Platform20.Common.Selection;
using Solrato.Platform20.Common.Versioning;
using Solrato.Platform20.Common.Windows;
using Xunit;

namespace Solrato.Tests.Common
{
    public class CommonJobsTests
    {
        private sealed class Listener : IOptionSelectionListener<string>
        {
            public List<string> Selected { get; } = new List<string>();

            public void SetSelectedValue(string newSelected) => Selected.Add(newSelected);
        }

        [Fact]
        public void VersionNumbers_OrderByPartsThenBuild()
        {
            // The comparisons show that an earlier part outweighs all later ones (2.3.1 is greater
            // than 2.2.9). A number with a build part is not equal to a plain number with the same
            // three parts. ToString joins all four parts with dots.
            Assert.True(new VersionNumber(2, 3, 1) > new VersionNumber(2, 2, 9));
            Assert.True(new VersionNumber(1, 0, 0) < new VersionNumber(1, 0, 1));
            Assert.True(new VersionNumberWithBuild(1, 2, 3, 5).CompareTo(new VersionNumberWithBuild(1, 2, 3, 4)) > 0);
            Assert.Equal(new VersionNumber(1, 2, 3), new VersionNumber(1, 2, 3));
            Assert.False(new VersionNumberWithBuild(1, 2, 3, 0).Equals(new VersionNumber(1, 2, 3)));
            Assert.Equal("1.2.3.4", new VersionNumberWithBuild(1, 2, 3, 4).ToString());
        }

        [Theory]
        [InlineData(@"LAB\anna", "LAB", "anna", @"LAB\anna")]
        [InlineData("anna", "", "anna", "anna")]
        [InlineData("", "", "", "")]
        public void WindowsUsername_SplitsDomainAndUser(string full, string domain, string user, string domainAndUser)
        {
            // Worked cases: "LAB\anna" splits at the backslash into domain LAB and user anna.
            // "anna" has an empty domain and keeps its bare name as DomainAndUsername. Empty input
            // gives empty parts. HasDefinedDomain is true exactly when the domain is non-empty.
            var name = new WindowsUsername(full);

            Assert.Equal(domain, name.Domain);
            Assert.Equal(user, name.Username);
            Assert.Equal(domainAndUser, name.DomainAndUsername);
            Assert.Equal(domain.Length > 0, name.HasDefinedDomain);
        }

        [Fact]
        public void WindowsUsername_WithDomainKeepsUser()
        {
            var name = new WindowsUsername("anna").WithDomain("LAB");

            Assert.True(name.HasDefinedDomain);
            Assert.Equal(@"LAB\anna", name.DomainAndUsername);
        }

        [Fact]
        public void OptionSelection_ChoosesOneOptionAndTellsListener()
        {
            var listener = new Listener();
            // "left" starts selected, and GetSelectionFor returns one selectable entry per option.
            var selection = new OptionSelection<string>(listener, new[] { "left", "right" }, "left");
            var left = selection.GetSelectionFor("left");
            var right = selection.GetSelectionFor("right");

            // Selecting "right" is expected to report "right" once to the listener. Clearing
            // "left" afterwards reports nothing more and leaves "right" selected. An option
            // outside the list throws ArgumentException.
            right.IsSelected = true;
            left.IsSelected = false;

            Assert.False(left.IsSelected);
            Assert.True(right.IsSelected);
            Assert.Equal(new[] { "right" }, listener.Selected);
            Assert.Throws<System.ArgumentException>(() => selection.GetSelectionFor("up"));
        }

        [Fact]
        public void DelegateCommand_RunsAndReportsCanExecuteChanges()
        {
            var runs = 0;
            var enabled = false;
            var command = new DelegateCommand(() => runs++, () => enabled);
            var changes = 0;
            command.CanExecuteChanged += (s, e) => changes++;

            // CanExecute follows the predicate at each call. RaiseCanExecuteChanged fires the
            // event once, and Execute runs the action once. Both the parameterless overload and
            // the one taking null are used.
            Assert.False(command.CanExecute());
            enabled = true;
            command.RaiseCanExecuteChanged();
            command.Execute();

            Assert.True(command.CanExecute(null));
            Assert.Equal(1, runs);
            Assert.Equal(1, changes);
        }

        [Fact]
        public void Despiker_SmoothsSpikeOnlyInsideTypedEventWindow()
        {
            // There are 200 samples 0.1 s apart (0.0 s to 19.9 s), all flat at 1.0. Spikes sit at
            // index 101 (10.1 s) and index 181 (18.1 s), and one Standard event sits at 10 s. The
            // spike just after the event is expected to be smoothed back to 1.0. The one about 8 s
            // later is left at 50, so the filtered window covers 10.1 s but not 18.1 s.
            const int count = 200;
            var time = Enumerable.Range(0, count).Select(i => i * 0.1f).ToArray();
            var values = Enumerable.Repeat(1.0, count).ToArray();
            values[101] = 50;
            values[181] = 50;
            var despiker = new MedianFilterSensorgram(0.1);

            var result = despiker.AddAllData(time, values, new[] { 10f }, new[] { DespikerInjectEventType.Standard });

            Assert.Equal(count, result.Length);
            Assert.Equal(1.0, result[101]);
            Assert.Equal(50.0, result[181]);
        }

        [Fact]
        public void Despiker_EventsOfTypeNoneAreNotDespiked()
        {
            var time = Enumerable.Range(0, 200).Select(i => i * 0.1f).ToArray();
            var values = Enumerable.Repeat(1.0, 200).ToArray();
            values[101] = 50;

            // The same spike after an event of type None is left untouched.
            var result = new MedianFilterSensorgram(0.1).AddAllData(time, values, new[] { 10f }, new[] { DespikerInjectEventType.None });

            Assert.Equal(50.0, result[101]);
        }

        [Fact]
        public async Task WaitAsync_PassesOnTheFailureOfTheAwaitedTask()
        {
            // Task.Run with an action that throws gives a faulted task. WaitAsync is expected to
            // rethrow that same exception type and message rather than a wrapper, well before the
            // 30 s limit.
            var failed = Task.Run(new Action(() => throw new InvalidOperationException("lost")));

            var ex = await Assert.ThrowsAsync<InvalidOperationException>(() => failed.WaitAsync(TimeSpan.FromSeconds(30)));
            Assert.Equal("lost", ex.Message);
        }

        [Fact]
        public void SortableCollection_SortsWithComparerReturningAnyPositiveValue()
        {
            var collection = new SortableObservableCollection<int> { 5, 1, 3 };

            // The comparer returns differences such as 4 or 2 rather than only -1, 0 and 1, so
            // Sort must act on the sign of the result alone.
            collection.Sort(Comparer<int>.Create((a, b) => a - b));

            Assert.Equal(new[] { 1, 3, 5 }, collection);
        }

        [Fact]
        public void SectionDictionary_UnrecognisedDataIsKeptAndWrittenBack()
        {
            // Text with no recognisable section structure is kept as it is, both in the INI output
            // and in the XML output of a clone.
            var dictionary = new SerializableSectionStringDictionary("plain words only");

            Assert.Contains("plain words only", dictionary.ToIni());
            Assert.Contains("plain words only", dictionary.Clone().ToXml());
        }

        [Fact]
        public void XyValues_InterpolationOnAnEmptyCurveIsNaN()
        {
            // An empty curve has no points to interpolate between, so any x gives NaN.
            Assert.True(double.IsNaN(new XyValues().CalculateInterpolatedY(1f)));
        }

        [Fact]
        public void SelectionHandler_SetSelectionFromAFilterOverTheCurrentSelection()
        {
            var handler = new SelectionHandler<int>(new[] { 1, 2, 3 });

            // The Where is lazy and reads CurrentSelection while SetSelection replaces it; the
            // expected result is 1 and 3, compared after sorting because the order is not fixed.
            handler.SetSelection(handler.CurrentSelection.Where(i => i != 2));

            Assert.Equal(new[] { 1, 3 }, handler.CurrentSelection.OrderBy(i => i));
        }
    }
}
