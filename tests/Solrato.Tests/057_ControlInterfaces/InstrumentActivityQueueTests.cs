/*
 * Checks the instrument activity request types: the plain queued request, the multi-step request
 * and the immobilization checkpoint, plus the choice of run name for the run dialog and error
 * detection in MDL method data. Tray and QueueManager are minimal fakes. WithTrays puts a tray
 * list into method-run parameters and hands them to a queue manager, which is the only source of
 * trays for the tray-position lookups. Each test builds a fresh request and sets State or
 * MultiStepState directly, then reads the predicate methods and display strings. The theories
 * therefore act as tables of which state gives which answer.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.DAL.Entity.Models;
using Xunit;
using State = Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue.InstrumentActivityRequestState;

namespace Solrato.Tests.ControlInterfaces
{
    public class InstrumentActivityQueueTests
    {
        /// <summary>
        /// Fake rack tray whose constructor sets the id, hotel position, used flag and last cycle
        /// of use; its racks are null, its descriptions are empty, and Clone returns the same
        /// instance.
        /// </summary>
        private sealed class Tray : IRackTray
        {
            public Tray(int id, int positionInHotel, bool used, int usedUntilCycle)
            {
                Id = id;
                TrayPositionInHotel = positionInHotel;
                IsUsed = used;
                UsedUntilCycle = usedUntilCycle;
            }

            public int TrayPositionInHotel { get; set; }
            public int Id { get; }
            public string Name { get; set; }
            public bool ManualName { get; set; }
            public string RacksDescription => "";
            public string ReagentRackDescription => "";
            public string SampleRackDescription => "";
            public bool IsUsed { get; set; }
            public int UsedUntilCycle { get; }
            public IRack ReagentRack { get; set; }
            public IRack SampleRack { get; set; }
            public IRack GetRack(RackType type) => null;
            public void SetRack(RackType type, IRack rack) { }
            public IRackTray Clone() => this;
        }

        /// <summary>
        /// Fake queue manager that serves only the method-run parameters given at construction.
        /// Completion returns the result passed in unchanged, and the start and runtime calls do
        /// nothing.
        /// </summary>
        private sealed class QueueManager : IQueueManager
        {
            private readonly InstrumentActivityParametersMethodRun _parameters;
            public QueueManager(InstrumentActivityParametersMethodRun parameters) { _parameters = parameters; }
            public void StartInstrumentActivity(IInstrumentActivityStarter instrument, Guid requestId) { }
            public IMethodRunCallback GetMethodRunCallback() => null;
            public InstrumentActivityParametersSetTemperature GetSetTemperatureParameters() => null;
            public InstrumentActivityParametersMethodRun GetInstrumentActivityParametersMethodRun() => _parameters;
            public InstrumentActivityRequestResult CompleteQueuedInstrumentActivity(IControlSoftware controlSoftware,
                IInstrumentActivityQueuedRequest listItem, object additionalParams, InstrumentActivityRequestResult result) => result;
            public void SetRuntimeAndConsumption(IInstrumentActivityQueuedRequest activity, IControlSoftware controlSoftware) { }
        }

        /// <summary>
        /// Builds a queue manager whose method-run parameters hold the given trays in argument
        /// order.
        /// </summary>
        private static QueueManager WithTrays(params IRackTray[] trays)
        {
            var parameters = new InstrumentActivityParametersMethodRun();
            parameters.SetRackTrays(new List<IRackTray>(trays));
            return new QueueManager(parameters);
        }

        [Fact]
        public void QueuedRequest_GoesFromActionRequiredToSentAndReleasesToolTray()
        {
            // A request built with false as its second argument and a tool tray of 3 starts out
            // needing user input, shown as "Action required".
            var request = new InstrumentActivityQueuedRequest("Run", false, RunTypeEnumeration.Mdl, true, null) { ToolTrayPosition = 3 };
            Assert.True(request.InstrumentActivityNeedsUserInput());
            Assert.Equal("Action required", request.InstrumentActivityStateToString());

            // Sending moves the request to RequestSentToInstrument and resets the tool tray to
            // UndefinedTrayPosition. From then on it counts as pending and can be removed only
            // under the sent-to-instrument rule.
            request.GotoSentToInstrumentState();

            Assert.Equal(State.RequestSentToInstrument, request.State);
            Assert.Equal(InstrumentActivityQueuedRequest.UndefinedTrayPosition, request.ToolTrayPosition);
            Assert.True(request.IsInstrumentActivityPending());
            Assert.True(request.IsInstrumentActivitySentToInstrumentPossibleToRemove());
            Assert.False(request.IsInstrumentActivityNotSentToInstrumentPossibleToRemove());
            Assert.Equal("Pending", request.InstrumentActivityStateToString());
        }

        [Theory]
        // state, pending, running, abortable, ready (finished), removable before sending
        [InlineData(State.ReadyToBeSent, true, false, false, false, true)]
        [InlineData(State.Running, false, true, true, false, false)]
        [InlineData(State.AbortingWashing, false, true, true, false, false)]
        [InlineData(State.Aborting, false, true, false, false, false)]
        [InlineData(State.Failed, false, false, false, true, false)]
        [InlineData(State.Aborted, false, false, false, true, false)]
        public void QueuedRequest_StateRules(State state, bool pending, bool running, bool abortable, bool ready, bool removable)
        {
            // Each row sets State on a request built with true as its second argument. For
            // example, Aborting counts as running but not abortable, while AbortingWashing is
            // both; Failed and Aborted count as finished.
            var request = new InstrumentActivityQueuedRequest("Run", true, RunTypeEnumeration.Mdl, true, null) { State = state };

            Assert.Equal(pending, request.IsInstrumentActivityPending());
            Assert.Equal(running, request.IsInstrumentActivityRunning());
            Assert.Equal(abortable, request.IsInstrumentActivityAbortAble());
            Assert.Equal(ready, request.IsInstrumentActivityReady());
            Assert.Equal(removable, request.IsInstrumentActivityNotSentToInstrumentPossibleToRemove());
        }

        [Theory]
        [InlineData(RunTypeEnumeration.DockChip, "Chip dock")]
        [InlineData(RunTypeEnumeration.UndockChip, "Chip un-dock")]
        [InlineData(RunTypeEnumeration.SetAnalysisTemperature, "Set flow cell temperature")]
        [InlineData(RunTypeEnumeration.SetTrayTemperature, "Set sample compartment temperature")]
        [InlineData(RunTypeEnumeration.ImmobilizationCheckpoint, "Immobilization checkpoint")]
        [InlineData(RunTypeEnumeration.Griffin, "")]
        public void QueuedRequest_RunTypeLabels(RunTypeEnumeration runType, string label)
        {
            // Each run type maps to its dialog label, and Griffin has no label, so it yields the
            // empty string.
            Assert.Equal(label, new InstrumentActivityQueuedRequest("x", runType).RunTypeToString());
        }

        [Fact]
        public void UsedTrayPositions_WhileRunningOnlyTraysOfCurrentOrLaterCycles_HotelPositionPreferred()
        {
            // The trays are: id 1 at hotel 0 used until cycle 5, id 2 at hotel 6 until cycle 2, id
            // 3 at hotel 4 until cycle 3, and id 4 unused.
            var manager = WithTrays(new Tray(1, 0, true, 5), new Tray(2, 6, true, 2), new Tray(3, 4, true, 3), new Tray(4, 0, false, 9));
            var request = new InstrumentActivityQueuedRequest("Run", true, RunTypeEnumeration.Mdl, true, manager);

            // Before the request runs, every used tray counts, in list order: trays 2 and 3 give
            // hotel positions 6 and 4. Tray 1 sits at hotel position 0, so its id 1 is reported
            // instead. Unused tray 4 is left out.
            Assert.Equal(new[] { 6, 4, 1 }, request.FindUsedTrayPositions(3));

            request.State = State.Running;
            // Once the request is Running at cycle 3, tray 2 (used only until cycle 2) drops out,
            // while tray 3, used until cycle 3 itself, still counts.
            Assert.Equal(new[] { 4, 1 }, request.FindUsedTrayPositions(3));
        }

        [Fact]
        public void MultiStep_ToolTrayWinsUntilSent_AndUserInputBetweenSteps()
        {
            // Multi-step tool-driver request over one parameter tray (id 1 at hotel 2), with tool
            // tray 5 set.
            var request = new InstrumentActivityQueuedRequestMultiStep("Tool", MultiStepActivityType.ToolDriver, "id",
                RunTypeEnumeration.ToolDriver, WithTrays(new Tray(1, 2, true, 1)), null) { ToolTrayPosition = 5 };

            Assert.True(request.InstrumentActivityNeedsUserInput());
            Assert.True(request.IsInstrumentActivityNotSentToInstrumentPossibleToRemove());
            // Before sending, only the tool tray position 5 is reported, not the parameter trays.
            Assert.Equal(new[] { 5 }, request.FindUsedTrayPositions(1));
            Assert.Equal("Tool method", request.RunTypeToString());

            request.GotoSentToInstrumentState();
            // Sending clears the tool tray, so the parameter tray's hotel position 2 is reported
            // instead.
            Assert.Equal(new[] { 2 }, request.FindUsedTrayPositions(1));
            Assert.False(request.InstrumentActivityNeedsUserInput());

            // Between steps the request needs user input again, yet it still counts as ongoing and
            // abortable.
            request.MultiStepState = MultiStepActivityState.UserInputRequired;
            Assert.True(request.InstrumentActivityNeedsUserInputBetweenSteps());
            Assert.True(request.IsInstrumentActivityOngoing());
            Assert.True(request.IsInstrumentActivityAbortAble());

            // Reset returns the request to UserActionRequired and restarts the step sequence at
            // FirstActionNotStarted.
            request.ResetActivityToUserInputRequiredState();
            Assert.Equal(State.UserActionRequired, request.State);
            Assert.Equal(MultiStepActivityState.FirstActionNotStarted, request.MultiStepState);
        }

        [Fact]
        public void ImmobilizationCheckpoint_IsFastUsesNoTrayAndQueueStoppedFails()
        {
            // The checkpoint is built with a null queue manager and reports no tray positions.
            var checkpoint = new InstrumentActivityQueuedRequestImmobilizationCheckpoint(null);

            Assert.True(checkpoint.FastAction);
            Assert.Equal(RunTypeEnumeration.ImmobilizationCheckpoint, checkpoint.ActionType);
            Assert.Empty(checkpoint.FindUsedTrayPositions(1));
            Assert.True(checkpoint.InstrumentActivityNeedsUserInput());

            // For a checkpoint, QueueStopped counts as both finished and failed.
            checkpoint.State = State.QueueStopped;
            Assert.True(checkpoint.IsInstrumentActivityReady());
            Assert.True(checkpoint.IsInstrumentActivityFailed());
        }

        [Fact]
        public void RunNameForDialog_FolderRunKeepsName_OtherwiseTypeDefaultWithTimestamp()
        {
            // A run that has a folder id keeps its own RunName.
            var inFolder = new InstrumentActivityParametersMethodRun { FolderId = Guid.NewGuid(), RunName = "Mine" };
            Assert.Equal("Mine", InstrumentActivityContext.RunNameForDialog(inFolder, null));

            var immobilization = new InstrumentActivityParametersMethodRun { MethodRunType = MethodRunType.Immobilization };
            // Without a folder, the name is a per-type default followed by more text, so only the
            // prefix is checked.
            Assert.StartsWith("New immobilization run ", InstrumentActivityContext.RunNameForDialog(immobilization, null));

            var named = new InstrumentActivityParametersMethodRun { MethodRunType = MethodRunType.Mdl, MethodTemplate = new MethodTemplate { Name = "Kinetics" } };
            // For an MDL run, the default prefix is the method template's name.
            Assert.StartsWith("Kinetics ", InstrumentActivityContext.RunNameForDialog(named, null));

            var tool = new InstrumentActivityParametersMethodRun { MethodRunType = MethodRunType.Tool };
            // Tool runs have no default name, and the call throws NotImplementedException.
            Assert.Throws<NotImplementedException>(() => InstrumentActivityContext.RunNameForDialog(tool, null));
        }

        [Fact]
        public void MdlMethodData_ContainsErrorsOnSyntaxErrorOrPrerunFlag()
        {
            // Local helper that varies only the syntax errors and prerun flags and keeps every
            // other argument fixed.
            MdlMethodData Data(IEnumerable<MdlSyntaxError> errors, MdlPrerunErrorTypes flags) =>
                new MdlMethodData(errors, false, false, TimeSpan.Zero, 0, 0, 0, new List<IRackTray>(),
                    BufferPosition.A, "", "", "", null, flags);

            // ContainsErrors is set by either source: a null error list with no flags gives false,
            // while one prerun flag or one syntax error gives true.
            Assert.False(Data(null, MdlPrerunErrorTypes.None).ContainsErrors);
            Assert.True(Data(null, MdlPrerunErrorTypes.TooManyTraysHaveBeenUsed).ContainsErrors);
            Assert.True(Data(new[] { new MdlSyntaxError(1, 0, "bad") }, MdlPrerunErrorTypes.None).ContainsErrors);
        }
    }
}
