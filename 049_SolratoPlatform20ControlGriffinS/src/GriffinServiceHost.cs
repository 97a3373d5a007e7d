/*
 * Runs a WCF named-pipe host for the IMaintenance contract on one background thread. In the same
 * loop it waits for service mode requests and sets the control software's service mode when one
 * arrives. StartServiceThread creates the ServiceModeStarter and the thread once, and
 * TerminateServiceThread sets the terminate flag, aborts the wait, joins the thread and disposes
 * the starter. The nested provider builds every MaintenanceService from the control software given
 * to Initialize, the report definition file manager, a new cancellation source and the calling
 * client's callback channel.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;
using Solrato.API.Griffin.Contracts;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.DAL.Data.Service;
using Viking.Pipeline;

namespace Solrato.Platform20.Control.GriffinServices
{
    /// <summary>
    /// Hosts the maintenance service for service tools (one MaintenanceService per connected tool,
    /// each with its own callback channel) and, on the same background thread, waits for service
    /// mode requests from a support tool. A host that fails to open is retried every RetryTimeout.
    /// </summary>
    public class GriffinServiceHost : IGriffinServiceHost, IWcfHost
    {
        /// <summary>
        /// The endpoint is added with an empty relative address, so it listens on exactly this
        /// local pipe address.
        /// </summary>
        private const string MaintenanceAddress = "net.pipe://localhost/Solrato/Griffin/Maintenance";

        private readonly IServiceFactory _serviceFactory;
        private readonly IReportDefinitionFileManager _reportDefinitionFileManager;
        private IControlSoftware _controlSoftware;
        private ServiceModeStarter _serviceModeStarter;
        private Thread _serviceThread;
        /// <summary>
        /// Marked volatile because the caller of Start and Terminate writes it while the service
        /// thread's loop reads it.
        /// </summary>
        private volatile bool _terminate;

        public GriffinServiceHost(IDialogService dialogService, IServiceFactory serviceFactory,
            IPipelineStage<ToolDefinitions> toolDefinitions)
        {
            _serviceFactory = serviceFactory;
            _reportDefinitionFileManager = new ReportDefinitionFileManager(toolDefinitions);
        }

        /// <summary>
        /// In milliseconds: it is the wait timeout used while no host is open, so a failed open is
        /// retried after 5 seconds.
        /// </summary>
        public int RetryTimeout => 5000;

        public void Initialize(IControlSoftware controlSoftware)
        {
            _controlSoftware = controlSoftware;
        }

        /// <summary>
        /// Called on every instrument connect; the thread is started only once.
        /// </summary>
        public void StartServiceThread()
        {
            // Repeated calls while the thread exists do nothing. A new thread starts only after
            // TerminateServiceThread has cleared the field.
            if (_serviceThread != null)
            {
                return;
            }

            // Reset before starting, so a thread started after an earlier terminate does not exit
            // immediately.
            _terminate = false;
            _serviceModeStarter = new ServiceModeStarter(LogError);
            _serviceThread = new Thread(ServiceThread) { IsBackground = true, Name = "GriffinServiceHost" };
            _serviceThread.Start();
        }

        public void TerminateServiceThread()
        {
            if (_serviceThread == null)
            {
                return;
            }

            // The flag is set before the wait is aborted, so the woken loop neither applies a mode
            // nor loops again. Join then waits until the host is closed, and only after that is
            // the starter disposed.
            _terminate = true;
            _serviceModeStarter.AbortWaitForServiceMode();
            _serviceThread.Join();
            _serviceThread = null;
            _serviceModeStarter.Dispose();
        }

        private void ServiceThread()
        {
            ServiceHost host = null;
            while (!_terminate)
            {
                if (host == null)
                {
                    host = new ServiceHost(typeof(MaintenanceService), new Uri(MaintenanceAddress));
                    host.AddServiceEndpoint(typeof(IMaintenance), new NetNamedPipeBinding(), "");
                    host.Description.Behaviors.Add(new MaintenanceInstanceProvider(this));
                    // WcfHostOpen has already aborted a host that failed to open; clearing the
                    // reference makes the next pass build a new ServiceHost.
                    if (!WcfHostOpen(host))
                    {
                        host = null;
                    }
                }

                // Without an open host the wait ends after RetryTimeout to try opening again.
                var level = _serviceModeStarter.WaitForServiceModeStartOrAbort(host == null ? RetryTimeout : -1);
                // A wait that ends through abort or timeout, or that returns Off, changes nothing;
                // a request that arrives during termination is ignored.
                if (!_terminate && level != GriffinServiceMode.Off)
                {
                    _controlSoftware.ServiceMode = MaintenanceService.GriffinServiceModeToControlSoftwareServiceModeLevel(level);
                }
            }

            // The host is closed on the service thread itself, after the loop has ended.
            if (host != null)
            {
                WcfHostClose(host);
            }
        }

        /// <summary>
        /// Catches every exception so a failing open cannot end the service thread. The host is
        /// aborted to release it, and false makes the loop retry.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public bool WcfHostOpen(ServiceHost host)
        {
            try
            {
                host.Open();
                return true;
            }
            catch (Exception e)
            {
                LogError(e);
                host.Abort();
                return false;
            }
        }

        public void WcfHostClose(ServiceHost host)
        {
            try
            {
                // Communication and timeout failures during close fall back to Abort; any other
                // exception propagates to the caller.
                host.Close();
            }
            catch (Exception e) when (e is CommunicationException || e is TimeoutException)
            {
                host.Abort();
            }
        }

        private void LogError(object errorInformation)
        {
            LogManager.GetLogger(this).Error(errorInformation);
        }

        /// <summary>
        /// Creates the MaintenanceService of each tool session with that tool's callback channel.
        /// </summary>
        private sealed class MaintenanceInstanceProvider : IServiceBehavior, IInstanceProvider
        {
            private readonly GriffinServiceHost _owner;

            public MaintenanceInstanceProvider(GriffinServiceHost owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// Installs this object as the instance provider of every endpoint, so WCF asks it for
            /// each MaintenanceService it needs.
            /// </summary>
            public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
                foreach (ChannelDispatcher channelDispatcher in serviceHostBase.ChannelDispatchers)
                {
                    foreach (var endpoint in channelDispatcher.Endpoints)
                    {
                        endpoint.DispatchRuntime.InstanceProvider = this;
                    }
                }
            }

            public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
                Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
            {
            }

            public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
            }

            public object GetInstance(InstanceContext instanceContext)
            {
                return GetInstance(instanceContext, null);
            }

            /// <summary>
            /// Creates a new service on each call. The callback channel comes from the operation
            /// context of the client being served, and ReleaseInstance does no cleanup.
            /// </summary>
            public object GetInstance(InstanceContext instanceContext, Message message)
            {
                return new MaintenanceService(_owner._controlSoftware, _owner._reportDefinitionFileManager,
                    new CancellationTokenSource(), OperationContext.Current.GetCallbackChannel<IMaintenanceCallback>(),
                    _owner._serviceFactory);
            }

            public void ReleaseInstance(InstanceContext instanceContext, object instance)
            {
            }
        }
    }
}
