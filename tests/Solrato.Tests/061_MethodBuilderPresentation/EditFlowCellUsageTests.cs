/*
 * Builds an edit flow cell usage view model over a flow path provider that has no instrument flow
 * paths, refreshes it from an empty method and checks that it offers a single reference entry with
 * no flow cells, which is already selected.
 */
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor;
using Xunit;

namespace Solrato.Tests.MethodBuilderPresentation
{
    public class EditFlowCellUsageTests
    {
        [Fact]
        public void InstrumentWithoutFlowPathsOffersOnlyTheNoneReference()
        {
            var provider = new FlowPathProvider(4, Enumerable.Empty<InstrumentFlowPath>(), false);
            var editor = new EditFlowCellUsageViewModel(provider, false, false, "", "", null);

            editor.UpdateViewModel(new Method());

            Assert.Empty(Assert.Single(editor.ReferenceFlowCellsViewModels).FlowCells);
            Assert.Same(editor.ReferenceFlowCellsViewModels[0], editor.SelectedReferenceFlowCellsViewModel);
        }
    }
}
