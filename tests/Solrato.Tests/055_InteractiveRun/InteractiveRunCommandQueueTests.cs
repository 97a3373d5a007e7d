/*
 * Drives the interactive run's command queue through one cycle of a general assay step that holds
 * a Wait command and then a Wash command. The test builds the method and step, starts a copy
 * cycle, and changes command states by unique id. It then awaits bookings to check three things: a
 * ready command behind a not-ready head stays unbooked, booking puts the head into Running, and
 * completing every command and then the cycle makes the next booking the end-of-cycle item. The
 * queue keeps its state between these calls, so each booking only makes sense after the state
 * change or completion just before it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.InteractiveRunBusiness;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Xunit;

namespace Solrato.Tests.InteractiveRun
{
    /// <summary>
    /// The interactive run's command queue (055): commands of a cycle are booked strictly in list
    /// order once ready, and a completed cycle ends with the end-of-cycle marker.
    /// </summary>
    public class InteractiveRunCommandQueueTests
    {
        /// <summary>
        /// Parameter definer that defines nothing, so the ParameterModel is built with no command
        /// parameters from it.
        /// </summary>
        private sealed class NoParameters : IParameterDefiner
        {
            public void DefineParameters(ICommandParameterBuilder builder, CommandType commandType) { }
        }

        /// <summary>
        /// Controls handler stub: every name reports the None injection control type, GxP published
        /// mode is off, no solution is in a locked step, and changes and refreshes do nothing.
        /// </summary>
        private sealed class NoControls : IControlsHandler
        {
            public void ChangeControl(string name, MethodRunInjectionControlType injectionControlType) { }
            public MethodRunInjectionControlType ControlTypeFor(string name) => MethodRunInjectionControlType.None;
            public bool IsGxpPublishedMode() => false;
            public void RefreshControls() { }
            public bool IsSolutionInLockedStep(string value) => false;
        }

        [Fact]
        public async Task QueueBooksReadyCommandsInListOrderThenEndsTheCycle()
        {
            var method = new Method { DataCollectionRate = 10 };
            var step = method.AssaySteps.AddStep(method, AssayStepType.General, method.ChannelSelections);
            var retriever = new MethodBuilderSeries8PositioningGroupRetriever();
            var existing = new List<BaseCommand>();
            var wait = CommandFactory.CreateCommand(retriever, method, CommandType.Wait, "Wait", 1, step, existing);
            var wash = CommandFactory.CreateCommand(retriever, method, CommandType.Wash, "Wash", 2, step, existing);
            // The commands go into the cycle template as Wait, then Wash; this list order is the
            // order the queue is expected to keep when booking.
            step.CycleTemplate.CommandList.Add(wait);
            step.CycleTemplate.CommandList.Add(wash);

            var parameterModel = new ParameterModel(string.Empty, method, new NoParameters(), new NoControls());
            var queue = new InteractiveRunCommandQueue(method, parameterModel, new NullPositioningHandler(), null, MultiNeedle.SolratoSeries8Needles);
            Assert.True(queue.StartNewCopyCycle(step));
            Assert.Equal(new[] { wait, wash }, queue.GetNotYetStartedCommands());

            // The second command is ready, but the head is not: nothing is booked.
            Assert.True(queue.TryChangeCommandState(wash.UniqueId, CommandState.NotReadyToRun, CommandState.ReadyToRun));
            // Booking starts while only Wash is ready; losing the race against a 300 ms delay
            // shows the task is still pending, so Wash is not booked ahead of Wait.
            var booking = queue.WaitForNextReadyItemAndBookAsync();
            Assert.NotSame(booking, await Task.WhenAny(booking, Task.Delay(300)));

            // Making the head ready completes the booking that is already pending, and it yields
            // Wait, which is now Running.
            Assert.True(queue.TryChangeCommandState(wait.UniqueId, CommandState.NotReadyToRun, CommandState.ReadyToRun));
            Assert.Same(wait, (await booking).Command);
            Assert.Equal(CommandState.Running, queue[wait.UniqueId]);
            // Moving a command in among the started ones is refused.
            Assert.False(queue.TryMoveCommand(1, 0));

            // Completing the running command lets the next booking take Wash at once, because Wash
            // was already ready.
            Assert.True(queue.MarkRunningCommandAsCompleted());
            Assert.Same(wash, (await queue.WaitForNextReadyItemAndBookAsync()).Command);
            Assert.True(queue.MarkRunningCommandAsCompleted());
            Assert.True(queue.IsNewCycleAllowed(step));

            // After the cycle is marked complete, the next booking yields an EndCycleQueueItem
            // instead of a command, and no command is left unstarted.
            queue.MarkCycleAsComplete();
            Assert.IsType<EndCycleQueueItem>(await queue.WaitForNextReadyItemAndBookAsync());
            Assert.Empty(queue.GetNotYetStartedCommands());
        }
    }
}
