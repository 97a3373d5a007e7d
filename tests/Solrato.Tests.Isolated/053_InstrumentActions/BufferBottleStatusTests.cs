/*
 * Tests how the buffer bottle list is rebuilt from the selected buffer position and the selector
 * option. The same collection is passed through two updates, so the second assertion also shows
 * that earlier entries are replaced rather than added to.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentStatusPanel.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Xunit;

namespace Solrato.Tests.InstrumentActions
{
    public class BufferBottleStatusTests
    {
        [Fact]
        public void BufferBottlesShowTheSelectedPositionAmongThoseTheSelectorOffers()
        {
            var bottles = new ObservableCollection<BufferBottleStatusInfoViewModel>();

            // With selector option Ab and position B selected, the test expects four bottles, A to
            // D. A is activated but not in use, B is currently used, and C and D are inactivated.
            InstrumentStatusPanelViewModel.UpdateBufferPositionState(bottles, BufferPosition.B, BufferSelectorOption.Ab);

            Assert.Equal(new[] { BufferPosition.A, BufferPosition.B, BufferPosition.C, BufferPosition.D }, bottles.Select(b => b.BufferPosition).ToArray());
            Assert.Equal(new[] { BufferBottleStatus.ActivatedNotCurrentlyUsed, BufferBottleStatus.CurrentlyUsed, BufferBottleStatus.Inactivated, BufferBottleStatus.Inactivated },
                bottles.Select(b => b.BufferBottleStatus).ToArray());

            // Updating the same collection with None for both the position and the selector leaves
            // exactly one bottle, marked as currently used.
            InstrumentStatusPanelViewModel.UpdateBufferPositionState(bottles, BufferPosition.None, BufferSelectorOption.None);

            Assert.Equal(BufferBottleStatus.CurrentlyUsed, Assert.Single(bottles).BufferBottleStatus);
        }
    }
}
