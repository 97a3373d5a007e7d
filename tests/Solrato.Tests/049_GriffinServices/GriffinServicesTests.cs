/*
 * Runs the maintenance service and the service host against in-process replacements for the
 * control software, database, report sessions and tool callback. The control software is a
 * RealProxy that answers by method name and records the queued runs and the service mode it is
 * given. The other classes record the folder path, ended report sessions and the ready callback.
 * xUnit creates a new class instance for each test, so every test gets fresh recorders. The
 * collection attribute keeps these tests from running in parallel with other tests in that
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using Solrato.API.Griffin.Contracts;
using Solrato.Platform20.Control.GriffinServices;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsMethodRun;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.DAL.Data.Service;
using Xunit;

namespace Solrato.Tests.GriffinServices
{
    /// <summary>
    /// The maintenance service a service tool drives: it checks and queues service methods as
    /// service runs, relays the run's end to the tool, and a support tool's broadcast puts the
    /// control software into service mode.
    /// </summary>
    [Collection("Griffin service mode area")]
    public class GriffinServicesTests
    {
        /// <summary>The control software, answering only what these jobs call.</summary>
        private sealed class ControlSoftware : RealProxy
        {
            public readonly List<QueueRunMethodParameters> Queued = new List<QueueRunMethodParameters>();
            public readonly ManualResetEventSlim ServiceModeSet = new ManualResetEventSlim();
            public MdlMethodData Prerun = new MdlMethodData(null, false, false, TimeSpan.Zero, 0, 0, 0, null);
            public ServiceModeLevel ServiceMode;

            public ControlSoftware() : base(typeof(IControlSoftware)) { }

            public IControlSoftware Instance => (IControlSoftware)GetTransparentProxy();

            /// <summary>
            /// Dispatches on the method name. Only prerun, queueing and the service-mode setter are
            /// handled; every other call returns null.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result = null;
                switch (call.MethodName)
                {
                    // Returns whatever Prerun holds, so a test can swap in prerun data that has
                    // syntax errors.
                    case "PreRunMethod": result = Prerun; break;
                    case "AddMethodRunToQueue":
                        Queued.Add((QueueRunMethodParameters)call.Args[0]);
                        result = new InstrumentActivityRequestResult();
                        break;
                    case "set_ServiceMode":
                        ServiceMode = (ServiceModeLevel)call.Args[0];
                        // Signals the waiting test only when the Service level is set.
                        if (ServiceMode == ServiceModeLevel.Service) ServiceModeSet.Set();
                        break;
                }
                // Wraps the result with no out arguments and echoes the call's context.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// Acts as both the factory and the data access service. Every folder path maps to the same
        /// id, and the other services are null.
        /// </summary>
        private sealed class Database : IServiceFactory, IGriffinDataAccessService
        {
            public readonly Guid FolderId = Guid.NewGuid();
            public string FolderPath;
            public IGriffinDataAccessService CreateGriffinDataAccessService() => this;
            public Guid GetOrCreateFolder(string folderPath) { FolderPath = folderPath; return FolderId; }
            public Guid GetFolderId(string folderPath) => FolderId;
            public IRunService CreateRunService() => null;
            public IInstrumentService CreateInstrumentService() => null;
            public IControlService CreateControlService() => null;
            public ICompletedActivitiesService CreateCompletedActivitiesService() => null;
            public IImmobilizationCheckpointService CreateImmobilizationCheckpointService() => null;
            public void Dispose() { }
        }

        private sealed class ReportSessions : IReportDefinitionFileManager
        {
            public readonly List<string> Ended = new List<string>();
            /// <summary>
            /// Every report session is named "Service-1", and the rewritten method text is expected
            /// to contain that name.
            /// </summary>
            public string StartNewReportSession(ToolReportDefinition definition) => "Service-1";
            public void EndReportSession(string sessionName) => Ended.Add(sessionName);
        }

        private sealed class Tool : IMaintenanceCallback
        {
            public string Ready;
            public void ToolReportUpdated(ToolReport report) { }
            public void MethodStarted(TimeSpan estimatedRuntime) { }
            /// <summary>
            /// Records the success and abort flags as text such as "True False".
            /// </summary>
            public void MethodReady(bool success, bool aborted, string exitCodeAsText) => Ready = success + " " + aborted;
        }

        private sealed class ExitCode : IInstrumentExitCode
        {
            public bool IsAborted => false;
            public bool IsError => false;
            public bool IsConnectionLost => false;
            public string ErrorId => "";
            public string CommandId => "";
            public string LibraryId => "";
        }

        /// <summary>
        /// A method with a report callback and one injection; its report name and its positions are
        /// what StartMethod rewrites.
        /// </summary>
        private const string Method = "CALLBACK CreateReport MyReport\r\nINJECT P1R1A1 T2R2B3\r\n";

        private readonly ControlSoftware _control = new ControlSoftware();
        private readonly Database _database = new Database();
        private readonly ReportSessions _sessions = new ReportSessions();
        private readonly Tool _tool = new Tool();

        /// <summary>
        /// Each service uses the test's control, session, tool and database objects, so their
        /// records can be checked after the call.
        /// </summary>
        private MaintenanceService CreateService() =>
            new MaintenanceService(_control.Instance, _sessions, new CancellationTokenSource(), _tool, _database);

        [Fact]
        public void StartMethod_QueuesServiceRunInItsFolderAndRelaysItsEnd()
        {
            var result = CreateService().StartMethod(Method, "Root/Service/Tools/run 1",
                TrayPosition.Tray1IsOnLowerShelf, new ToolReportDefinition("<report/>", null));

            Assert.True(result.Successful, result.ErrorMessage);
            // The folder is the save-as name without its last segment, and that last segment
            // becomes the run name.
            Assert.Equal("Root/Service/Tools", _database.FolderPath);
            var run = Assert.Single(_control.Queued);
            Assert.Equal(MethodRunType.ServiceRun, run.MethodRunType);
            Assert.Equal("run 1", run.RunName);
            Assert.Equal(_database.FolderId, run.FolderId);
            // The report name is replaced by the session name, and the injection positions are
            // rewritten for the lower-shelf tray setting.
            Assert.Equal("CALLBACK CreateReport Service-1\r\nINJECT T2R1A1 T1R2B3\r\n", run.MdlMethod);
            Assert.True(run.MethodTemplate.IsServiceModeRequiredToRun);

            // Ending the run through its callback passes success without abort to the tool and
            // closes the report session.
            run.Callback.OnRunReady(new MethodRunReadyEventArgs(null, new ExitCode(), Guid.Empty));

            Assert.Equal("True False", _tool.Ready);
            Assert.Equal(new[] { "Service-1" }, _sessions.Ended);
        }

        /// <summary>
        /// Names outside the expected root, with an empty segment, or with a blank run name are
        /// refused before anything is queued.
        /// </summary>
        [Theory]
        [InlineData("Other/run 1")]
        [InlineData("Root//run 1")]
        [InlineData("Root/Service/ ")]
        public void StartMethod_RefusesBadSaveAsName(string saveAsName)
        {
            var result = CreateService().StartMethod(Method, saveAsName, TrayPosition.Tray1IsOnUpperShelf,
                new ToolReportDefinition("<report/>", null));

            Assert.False(result.Successful);
            Assert.Empty(_control.Queued);
        }

        [Fact]
        public void QueueMethod_RefusesReportMethodWithoutDefinition()
        {
            // The method has a report callback, so without a report definition it is refused.
            var result = CreateService().QueueMethod(Method, null);

            Assert.False(result.Successful);
            Assert.Empty(_control.Queued);
        }

        [Fact]
        public void QueueMethod_ReportsPrerunErrors()
        {
            // Prerun data with a syntax error makes the service stop before queueing and return a
            // message about prerun errors.
            _control.Prerun = new MdlMethodData(new[] { new MdlSyntaxError(2, 0, "Unknown command") },
                false, false, TimeSpan.Zero, 0, 0, 0, null);

            // The method text is not checked here; the replaced prerun result decides the outcome.
            var result = CreateService().QueueMethod("FOO", null);

            Assert.False(result.Successful);
            Assert.StartsWith("Method Prerun errors detected", result.ErrorMessage);
            Assert.Empty(_control.Queued);
        }

        [Fact]
        public void ServiceModeBroadcast_PutsControlSoftwareIntoServiceMode()
        {
            // The host is built with only the database and is given the control software before
            // its thread starts.
            var host = new GriffinServiceHost(null, _database, null);
            host.Initialize(_control.Instance);
            host.StartServiceThread();
            try
            {
                // Creates or opens the shared memory area that the broadcast uses and keeps it
                // open while the attempts run.
                using (System.IO.MemoryMappedFiles.MemoryMappedFile.CreateOrOpen(GriffinServiceModeApi.DataAreaName, GriffinServiceModeApi.DataAreaSize))
                {
                    // Sent again until seen: the host thread may not be waiting yet.
                    for (int i = 0; i < 10 && !_control.ServiceModeSet.IsSet; i++)
                    {
                        GriffinServiceModeApi.SendStartServiceModeBroadcast(GriffinServiceMode.On);
                        _control.ServiceModeSet.Wait(TimeSpan.FromSeconds(1));
                    }
                }
            }
            finally
            {
                // Stops the host thread even if a send or a wait throws.
                host.TerminateServiceThread();
            }

            // Read after the thread has stopped. If no broadcast was seen during the attempts, the
            // mode is still the default and this check fails.
            Assert.Equal(ServiceModeLevel.Service, _control.ServiceMode);
        }
    }
}
