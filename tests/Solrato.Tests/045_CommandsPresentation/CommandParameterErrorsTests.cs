/*
 * Checks that CommandParameterErrors reports errors when any added INotifyDataErrorInfo source has
 * them, whether the source was added singly or in a range. It also checks that the current state
 * of a source is read rather than the state it had when added.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Solrato.Platform20.Control.CommandsPresentation.Commands;
using Xunit;

namespace Solrato.Tests.CommandsPresentation
{
    public class CommandParameterErrorsTests
    {
        /// <summary>
        /// An error source whose HasErrors the test sets directly; it never raises ErrorsChanged.
        /// </summary>
        private sealed class ErrorSource : INotifyDataErrorInfo
        {
            public bool HasErrors { get; set; }
            public IEnumerable GetErrors(string propertyName) => Array.Empty<object>();
            public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged { add { } remove { } }
        }

        [Theory]
        [InlineData(false, false, false)]
        [InlineData(true, false, true)]
        [InlineData(false, true, true)]
        public void HasParameterErrors_WhenAnySourceHasErrors(bool first, bool second, bool expected)
        {
            var errors = new CommandParameterErrors();
            errors.AddRange(new INotifyDataErrorInfo[] { new ErrorSource { HasErrors = first } });
            errors.Add(new ErrorSource { HasErrors = second });

            Assert.Equal(expected, errors.HasParameterErrors);
        }

        [Fact]
        public void HasParameterErrors_FollowsSourceAfterAdding()
        {
            var source = new ErrorSource();
            var errors = new CommandParameterErrors();
            errors.Add(source);
            Assert.False(errors.HasParameterErrors);

            // No change event is raised here, so the true result shows that HasParameterErrors
            // reads the sources each time it is accessed.
            source.HasErrors = true;

            Assert.True(errors.HasParameterErrors);
        }
    }
}
