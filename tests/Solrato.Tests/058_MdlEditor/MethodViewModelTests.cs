/*
 * Tests the MDL editor's method view model. It loads MDL from a template definition wrapped in an
 * MDLCode CDATA element, writes edited code back to the template only once it changes, and turns a
 * selected syntax error into a word selection in the code.
 */
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.MDLEditor.ViewModels;
using Solrato.Platform20.DAL.Entity.Models;
using Xunit;

namespace Solrato.Tests.MdlEditor
{
    public class MethodViewModelTests
    {
        /// <summary>
        /// Wraps raw MDL in the definition markup the view model reads.
        /// </summary>
        private static MethodViewModel Load(string mdl)
        {
            var template = new MethodTemplate { Definition = "<MDLCode><![CDATA[" + mdl + "]]></MDLCode>" };
            return new MethodViewModel(template, false, null, null);
        }

        [Fact]
        public void EditedCodeIsWrittenBackToTemplateOnlyAfterAChange()
        {
            var vm = Load("MAIN\nEND");
            Assert.False(vm.IsDirty);
            // The displayed code uses CRLF line ends, while the stored definition keeps its
            // original LF text until an edit.
            Assert.Equal("MAIN\r\nEND", vm.MdlCode);
            Assert.Equal("<MDLCode><![CDATA[MAIN\nEND]]></MDLCode>", vm.Model.Definition);

            vm.MdlCode = "MAIN\nWAIT 1\nEND";

            Assert.True(vm.IsDirty);
            Assert.Equal("MAIN\r\nWAIT 1\r\nEND", vm.MdlCode);
            // Loading the updated model again gives the same code, so the write-back round-trips.
            Assert.Equal(vm.MdlCode, new MethodViewModel(vm.Model, false, null, null).MdlCode);
        }

        [Theory]
        [InlineData("ab\ncde", 2, 1, 5, 2)]
        [InlineData("abc def\nx", 1, 0, 0, 3)]
        [InlineData("abc def\nx", 1, 4, 4, 3)]
        [InlineData("first\nsecond line\nthird", 2, 0, 7, 6)]
        public void SelectingAnErrorSelectsItsWordInTheCode(string mdl, int line, int charIndex, int start, int length)
        {
            var vm = Load(mdl);

            vm.SelectedMdlError = new MdlSyntaxError(line, charIndex, "error");

            Assert.Equal(start, vm.SelectionStartMdlCode);
            Assert.Equal(length, vm.SelectionLengthMdlCode);
            Assert.True(vm.IsMdlCodeFocused);
        }
    }
}
