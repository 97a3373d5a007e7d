/*
 * Checks that an import view model built with null collaborators reports a failed clipboard read,
 * with the exact user-facing message, instead of throwing.
 */
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.ExternalDataImport;
using Xunit;

namespace Solrato.Tests.MethodBuilderPresentation
{
    public class ExternalDataImportTests
    {
        [Fact]
        public void ClipboardThatCannotBeReadGivesTheShippedFailureMessage()
        {
            var import = new ExternalDataImportViewModel(null, null, null, null, false, null);

            var result = import.RetrieveDataFromClipboard();

            Assert.False(result.IsSuccessful);
            Assert.Equal("Failed to load data from clipboard.", result.FailureMessage);
        }
    }
}
