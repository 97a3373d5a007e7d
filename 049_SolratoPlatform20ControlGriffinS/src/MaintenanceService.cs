/*
 * Lets a maintenance client check an MDL method and then queue it or start it as a service run on
 * the control software. It can also set the service mode level, read instrument information and
 * disconnect. Both run entry points follow the same order: VerifyCommonRunArguments checks the
 * method, CreateSessionAndPrepareRun registers a report session and renames the report in the MDL,
 * and then AddMethodRunToQueue is called with a RunSessionProxy as the callback. The proxy relays
 * run events to the client and ends the report session when the run finishes. If the queue returns
 * Error, or an exception is caught, EarlyFailCleanup ends the session instead.
 */
using System;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Xml.Linq;
using Solrato.API.Griffin.Contracts;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.GriffinServices
{
    /// <summary>
    /// Every entry point catches its own failures and returns them as an OperationResult message
    /// rather than throwing to the caller.
    /// </summary>
    internal class MaintenanceService : IMaintenance
    {
        private readonly IControlSoftware _controlSoftware;
        private readonly IMaintenanceCallback _callback;
        private readonly IReportDefinitionFileManager _reportSessionManager;
        /// <summary>
        /// The token from this source goes to every RunSessionProxy this instance creates, so one
        /// Disconnect silences the callbacks of all of those runs.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly IServiceFactory _serviceFactory;

        public MaintenanceService(IControlSoftware controlSoftware, IReportDefinitionFileManager reportSessionManager,
            CancellationTokenSource cancellationTokenSource, IMaintenanceCallback callback, IServiceFactory serviceFactory)
        {
            _controlSoftware = controlSoftware;
            _callback = callback;
            _serviceFactory = serviceFactory;
            _reportSessionManager = reportSessionManager;
            _cancellationTokenSource = cancellationTokenSource;
        }

        /// <summary>
        /// The MDL text is wrapped in an MDLCode element as CDATA, so characters such as &lt; and
        /// &amp; in the method stay as they are. The template name carries the current time in the
        /// full "F" date pattern of the current culture.
        /// </summary>
        internal static MethodTemplate CreateMethodEmptyTemplate(string mdlMethod)
        {
            // This method is used as a null object patter.  The control software will throw an exception if the method
            // template pass in is of an invalid type, or options that specific execution disallows
            //  This CAN be reused by all entry points, just set the isServiceMode... to false if in Routine
            var methodTemplate = new MethodTemplate
            {
                Name = string.Format(CultureInfo.CurrentCulture, "Service method {0:F}", DateTime.Now),
                Description = "",
                Definition = new XElement("MDLCode", new XCData(mdlMethod)).ToString(SaveOptions.None), // default value to stay consistent
                MethodTemplateType = MethodTemplateType.Other,
                IsServiceModeRequiredToRun = true,
                IsServiceModeRequiredToView = true
            };

            return methodTemplate;
        }

        // internal to allow testing of the mapping without actual execution
        internal static OperationResult InstrumentActionRequestResultToOperationResult(InstrumentActivityRequestResult r)
        {
            // Success maps to a result with no message and Canceled maps to "Cancelled". Error,
            // and any other value, uses ErrorText, or the fallback text when ErrorText is null.
            switch (r.Result)
            {
                case InstrumentActivityRequestResult.ResultType.Success:
                    return new OperationResult();
                case InstrumentActivityRequestResult.ResultType.Canceled:
                    return new OperationResult("Cancelled");
                default:
                    return new OperationResult(r.ErrorText ?? "No error description");
            }
        }

        private static string GetPrerunFailureMessage(MdlMethodData methodData)
        {
            // With two prerun errors, the message is the header line followed by each error's
            // ToString on its own CRLF-separated line.
            return "Method Prerun errors detected: \r\n" +
                string.Join("\r\n", methodData.Errors.Select(e => e.ToString()).ToArray());
        }


        /// <summary>
        /// Passes when the MDL has no CreateReport line. When it has one, a non-null definition
        /// with non-blank ReportDefinition text is required.
        /// </summary>
        private static bool VerifyThatMdlAndReportDefinitionMatch(string mdlMethod, ToolReportDefinition reportDefinition)
        {
            if (string.IsNullOrWhiteSpace(MdlHelper.FindReportDefinitionName(mdlMethod)))
            {
                return true;  // If the method does not create report, then the report definition does not matter
            }

            if (reportDefinition == null)
            {
                return false;
            }

            return !string.IsNullOrWhiteSpace(reportDefinition.ReportDefinition);
        }

        /// <summary>
        /// Returns null when every check passes, and the callers read null as "continue". An
        /// exception thrown by PreRunMethod is not caught here, so it reaches the caller's catch
        /// block.
        /// </summary>
        private OperationResult VerifyCommonRunArguments(string mdlMethod, ToolReportDefinition reportDefinition)
        {
            var methodData = _controlSoftware.PreRunMethod(mdlMethod);

            if (methodData.ContainsErrors)
            {
                return new OperationResult(GetPrerunFailureMessage(methodData));
            }

            if (!VerifyThatMdlAndReportDefinitionMatch(mdlMethod, reportDefinition))
            {
                return new OperationResult("A report is generated from the method but no valid report definition " + 
                    "argument was supplied");
            }

            return null;
        }

        // Allocates the RunSessionProxy object on heap - must be freed before return and in case of exceptions with a call to EarlyFailCleanup
        private RunSessionProxy CreateSessionAndPrepareRun(ref string mdlMethod, ToolReportDefinition reportDefinition)
        {
            // A session is only started when the MDL contains a CreateReport line, and
            // VerifyCommonRunArguments has already required a non-blank definition in that case.
            // Because mdlMethod is passed by ref, the caller's copy now names the session:
            // "CALLBACK CreateReport X" becomes, for example, "CALLBACK CreateReport Service-3".
            string reportName = MdlHelper.FindReportDefinitionName(mdlMethod);
            string newReportDefinitionName = "";
            if (!string.IsNullOrWhiteSpace(reportName))
            { 
                newReportDefinitionName = _reportSessionManager.StartNewReportSession(reportDefinition);
                mdlMethod = MdlHelper.UseNewReportDefinitionName(mdlMethod, newReportDefinitionName); 
            }

            // With no report, the session name stays empty, and a later EndReportSession call on
            // that empty name returns without doing anything.
            return new RunSessionProxy(new MaintenanceCallbackProxy(_callback), newReportDefinitionName,
                _reportSessionManager, _cancellationTokenSource.Token);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public OperationResult QueueMethod(string mdlMethod, ToolReportDefinition reportDefinition)
        {
            // Stays null until a session exists, so the catch block only cleans up when a session
            // may have been registered.
            RunSessionProxy runSessionProxy = null;

            try
            {
                // Verification runs before any session is created, so a rejected method never
                // leaves a report registered.
                var preRunResult = VerifyCommonRunArguments(mdlMethod, reportDefinition);
                if (preRunResult != null)
                {
                    return preRunResult;
                }

                runSessionProxy = CreateSessionAndPrepareRun(ref mdlMethod, reportDefinition);

                // Unlike StartMethod, this passes false for the boolean argument and supplies no
                // file name or folder id.
                var runMethodParameters = new QueueRunMethodParameters(
                    MethodRunType.ServiceRun, null, "Service tool", 
                    false, mdlMethod, CreateMethodEmptyTemplate(mdlMethod))
                    {Callback = runSessionProxy};

                var requestResult = _controlSoftware.AddMethodRunToQueue(runMethodParameters);
                // Only Error cleans up here. After Success or Canceled the proxy stays the owner
                // of the session and ends it in OnRunReady.
                if (requestResult.Result == InstrumentActivityRequestResult.ResultType.Error)
                {
                    // The control software queue did not accept the job - cleanup
                    runSessionProxy.EarlyFailCleanup();
                }

                return InstrumentActionRequestResultToOperationResult(requestResult);
            }
            catch (Exception e)
            {
                // Any exception, including one raised during session creation or queueing, is
                // returned as its message after the session is released.
                runSessionProxy?.EarlyFailCleanup();
                return new OperationResult(e.Message);
            }
        }


        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public OperationResult StartMethod(string mdlMethod, string saveAsName, TrayPosition trayPosition,
            ToolReportDefinition reportDefinition)
        {
            RunSessionProxy runSessionProxy = null;
            try
            {
                var preRunResult = VerifyCommonRunArguments(mdlMethod, reportDefinition);
                if (preRunResult != null)
                {
                    return preRunResult;
                }

                // The default base is "Service run " followed by the current time in invariant
                // "yyyy-MM-dd HH:mm:ss" format.
                string fileNameDefaultBase = string.Format(CultureInfo.CurrentCulture,
                    "Service run {0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));

                // A blank name uses the default base. A name ending in a slash or backslash is
                // treated as a folder, so "Checks/" becomes "Checks/Service run …". Any other name
                // is used as given.
                if (string.IsNullOrWhiteSpace(saveAsName))
                {
                    saveAsName = fileNameDefaultBase;
                }
                else if (saveAsName.EndsWith("\\", StringComparison.Ordinal) || saveAsName.EndsWith("/", StringComparison.Ordinal))
                {
                    saveAsName = saveAsName + fileNameDefaultBase;  // saveAsName specifies a folder
                }

                // The root folder is checked before the full path, so a bad root gets its own
                // error message that shows the folder path.
                var path = new DatabasePath(saveAsName, "Root/Service");
                if (!path.IsValidRootFolder())
                {
                    return new OperationResult(string.Format(CultureInfo.CurrentCulture,
                        @"Invalid root folder ""{0}"" in saveAsName: ""{1}""",
                        path.FolderPath, saveAsName));
                }

                if (!path.IsValid())
                {
                    return new OperationResult(string.Format(CultureInfo.CurrentCulture,
                        @"Invalid saveAsName name: ""{0}""",
                        saveAsName));
                }

                Guid folderId;
                // A data access service is created for this single lookup and disposed right after
                // it. Guid.Empty is the failure signal checked below.
                using (var g = _serviceFactory.CreateGriffinDataAccessService())
                {
                    folderId = g.GetOrCreateFolder(path.FolderPath);
                }

                if (folderId == Guid.Empty)
                {
                    return new OperationResult(string.Format(CultureInfo.CurrentCulture,
                        @"Invalid folder name: ""{0}""",
                        path.FolderPath));
                }

                // Tray positions are swapped before the report line is renamed; the swap only
                // touches tray position tokens in the MDL text.
                if (trayPosition == TrayPosition.Tray1IsOnLowerShelf)
                {
                    mdlMethod = MdlHelper.SwapTrayPositions(mdlMethod);
                }

                runSessionProxy = CreateSessionAndPrepareRun(ref mdlMethod, reportDefinition);

                // Unlike QueueMethod, this passes true and adds the file name and folder id taken
                // from the validated path.
                var runMethodParameters = new QueueRunMethodParameters(
                    MethodRunType.ServiceRun, null, "Service tool", 
                    true, mdlMethod, CreateMethodEmptyTemplate(mdlMethod), path.FileName, folderId)
                    {Callback = runSessionProxy};

                var requestResult = _controlSoftware.AddMethodRunToQueue(runMethodParameters);
                if (requestResult.Result == InstrumentActivityRequestResult.ResultType.Error)
                {
                    // The control software queue did not accept the job - cleanup
                    runSessionProxy.EarlyFailCleanup();
                }

                return InstrumentActionRequestResultToOperationResult(requestResult);

            }
            catch (Exception e)
            {
                runSessionProxy?.EarlyFailCleanup();
                return new OperationResult(e.Message);
            }
        }

        /// <summary>
        /// On maps to Service and Internal maps to Internal. Off, and any other value, maps to
        /// None.
        /// </summary>
        internal static ServiceModeLevel GriffinServiceModeToControlSoftwareServiceModeLevel(GriffinServiceMode serviceMode)
        {
            switch (serviceMode)
            {
                case GriffinServiceMode.On:
                    return ServiceModeLevel.Service;
                case GriffinServiceMode.Internal:
                    return ServiceModeLevel.Internal;
                default:
                    return ServiceModeLevel.None;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void SetServiceMode(GriffinServiceMode serviceMode)
        {
            try
            {
                // Both the mapping and the property assignment sit inside the try block, so a
                // failure from the control software is only logged.
                var setValue = GriffinServiceModeToControlSoftwareServiceModeLevel(serviceMode);
                _controlSoftware.ServiceMode = setValue;
            }
            catch(Exception e)
            {
                LogManager.GetLogger(this).Error(e);
                // Ignore errors, setting the service level is optional, mostly just to lower the cover safety level
            }
        }

        public InstrumentInformation GetInstrumentInformation()
        {
            uint instrumentId;
            // The parse result is ignored, so an id that cannot be read as an unsigned integer is
            // reported as 0.
            uint.TryParse(_controlSoftware.InstrumentId, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out instrumentId);
            // The busy flag is true only when the control software state equals Busy.
            return new InstrumentInformation(instrumentId,
                _controlSoftware.InstrumentType, _controlSoftware.InstrumentState == Interfaces.Defines.InstrumentState.Busy, true);
        }

        public void Disconnect()
        {
            // Cancelling the shared token makes each RunSessionProxy of this instance skip its
            // relays from then on.
            _cancellationTokenSource.Cancel();
        }
    }
}
