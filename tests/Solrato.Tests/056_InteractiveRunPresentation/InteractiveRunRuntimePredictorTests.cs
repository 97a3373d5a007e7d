using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels;
using Xunit;

namespace Solrato.Tests.InteractiveRunPresentation
{
    /// <summary>
    /// The interactive run's action-pending screen (056) hands the queue a runtime predictor that
    /// runs the activity on the buffer the operator chose, leaving the queued context untouched.
    /// </summary>
    public class InteractiveRunRuntimePredictorTests
    {
        [Fact]
        public void UpdateRunsOnTheChosenBufferAndKeepsTheQueuedContext()
        {
            var queued = new InstrumentActivityContext { BufferPosition = BufferPosition.A };

            var updated = new InteractiveRunRuntimePredictor(BufferPosition.C).Update(queued);

            Assert.Equal(BufferPosition.C, updated.BufferPosition);
            Assert.Equal(BufferPosition.A, queued.BufferPosition);
        }
    }
}
