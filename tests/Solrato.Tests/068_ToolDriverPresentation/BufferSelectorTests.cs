/*
 * Checks that the buffer selector view model keeps its selection on the page it was given and asks
 * for new runtime estimates when the selection is set, and that reading the selection throws while
 * the page has no buffer position.
 */
using System;
using Solrato.Platform20.Control.Common.Components.BufferSelector;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.ToolDriver.Models;
using Solrato.Platform20.Control.ToolDriverPresentation.ViewModels;
using Xunit;

namespace Solrato.Tests.ToolDriverPresentation
{
    public class BufferSelectorTests
    {
        /// <summary>
        /// Counts calls so a test can check that one set of the selection triggers exactly one
        /// estimate refresh.
        /// </summary>
        private class Callback : IUpdateBufferRuntimeEstimatesCallback
        {
            public int Calls;
            public void UpdateBufferRuntimeEstimates() => Calls++;
        }

        [Fact]
        public void SelectedBufferIsStoredOnPageAndRenewsRuntimeEstimates()
        {
            var page = new TextPage();
            var callback = new Callback();
            // The second constructor argument is passed as null; neither test needs it.
            var viewModel = new BufferSelectorViewModel(page, null, callback);

            viewModel.SelectedBuffer = BufferSelection.C;

            Assert.Equal(BufferPosition.C, page.BufferPosition);
            Assert.Equal(BufferSelection.C, viewModel.SelectedBuffer);
            Assert.Equal(1, callback.Calls);
        }

        [Fact]
        public void PageWithoutBufferPositionHasNoSelection()
        {
            var viewModel = new BufferSelectorViewModel(new TextPage(), null, new Callback());

            // The getter throws rather than returning a default when the page holds no buffer
            // position that maps to a selection.
            Assert.Throws<ArgumentOutOfRangeException>(() => viewModel.SelectedBuffer);
        }
    }
}
